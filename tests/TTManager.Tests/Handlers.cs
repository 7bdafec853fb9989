using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using TTManager;
using TTManager.Task;

namespace TTManagerTests
{
    /// <summary>
    /// Every call that the bus makes on a handler; the bus builds a new handler per call, so they
    /// are kept here.
    /// </summary>
    public static class Received
    {
        public static readonly ConcurrentQueue<Tuple<ITTask, string>> Calls = new ConcurrentQueue<Tuple<ITTask, string>>();

        public static void Add(object handler, ITTask task, object value)
        {
            Calls.Enqueue(Tuple.Create(task, handler.GetType().Name + ":" + value));
        }

        /// <summary>
        /// "Handler:value" of each call that carried this task, sorted.
        /// </summary>
        public static List<string> For(ITTask task)
        {
            return Calls.Where(call => call.Item1 == task).Select(call => call.Item2).OrderBy(call => call, StringComparer.Ordinal).ToList();
        }
    }

    public class BleHandlerA : ITaskHandler<BleScanTask>
    {
        public void ChangeConnectState(BleScanTask taskData, TaskState connectState)
        {
            Received.Add(this, taskData, connectState);
        }

        public void TaskReceiveMessage(BleScanTask taskData, string json)
        {
            Received.Add(this, taskData, json);
        }
    }

    /// <summary>
    /// A second handler of the same task type; it records under its own name.
    /// </summary>
    public class BleHandlerB : BleHandlerA
    {
    }

    public class P2PHandler : ITaskHandler<P2PTask>
    {
        public void ChangeConnectState(P2PTask taskData, TaskState connectState)
        {
            Received.Add(this, taskData, connectState);
        }

        public void TaskReceiveMessage(P2PTask taskData, string json)
        {
            Received.Add(this, taskData, json);
        }
    }

    /// <summary>
    /// Not an ITaskHandler: it reaches the bus only through TTaskBus.RegisterTask.
    /// </summary>
    public class PlainBleHandler
    {
        public void ChangeConnectState(BleScanTask taskData, TaskState connectState)
        {
            Received.Add(this, taskData, connectState);
        }

        public void TaskReceiveMessage(BleScanTask taskData, string json)
        {
            Received.Add(this, taskData, json);
        }
    }
}
