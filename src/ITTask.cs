/*
 * Defines the task contract, an event time plus an integer ID, and the two task kinds the factory
 * can build.
 */
using System;

namespace TTManager
{
    public interface ITTask
    {
        DateTime EventTime { get; set; }

        int taskID { get; set; }
    }

    public enum ETaskType
    {
       BleTask,
       P2PTask
    }
}
