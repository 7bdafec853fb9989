/*
 * Base task holding ID, name, memory size and topics; the constructor stamps EventTime with local
 * time when the object is created.
 */
using System;

namespace TTManager
{
    public class TTask : ITTask
    {

        public DateTime EventTime { get; set; }

        public object EventSource { get; set; }

        public TTask()
        {
            this.EventTime = System.DateTime.Now;
        }

        public string taskName { get; set; }

        public int taskMem { get; set; }

        public string[] taskTopic { get; set; }

        public int taskID { get; set; }
    }
}
