/*
 * Builds the concrete task for an ETaskType and copies the given ID, name, memory size and topics
 * into it. BleTask yields a BleScanTask and P2PTask yields a P2PTask. Any other value returns
 * null.
 */
using TTManager.Task;

namespace TTManager
{
     public class TTaskFactory
    {
        /// <summary>
        /// static 创建TTask对象
        /// </summary>
        public static ITTask GreateTask(ETaskType taskType, int taskID, string taskName,int taskMem, string[] taskTopic)
        {
            switch (taskType)
            {
                case ETaskType.BleTask:
                    BleScanTask bleScanTask=new BleScanTask();
                    bleScanTask.taskID = taskID;
                    bleScanTask.taskName = taskName;
                    bleScanTask.taskMem = taskMem;
                    bleScanTask.taskTopic = taskTopic;
                    return bleScanTask;
                case ETaskType.P2PTask:
                    P2PTask p2pTask = new P2PTask();
                    p2pTask.taskID = taskID;
                    p2pTask.taskName = taskName;
                    p2pTask.taskMem = taskMem;
                    p2pTask.taskTopic = taskTopic;
                    return p2pTask;
                // Reached only by a value outside the two declared members, e.g. a cast integer
                // such as (ETaskType)5.
                default:    
                    return null;
            }
        }
    }
}
