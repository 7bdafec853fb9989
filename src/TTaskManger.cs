/*
 * Keeps registered tasks by integer ID and forwards state changes and JSON messages for an ID to
 * the shared TTaskBus.Default. A task must be registered before its ID can be notified; calls for
 * an unknown ID do nothing.
 */
using System.Collections.Concurrent;

namespace TTManager
{
   public class TTaskManger
    {
        /// <summary>
        /// 映射Task
        /// </summary>
        private readonly ConcurrentDictionary<int, ITTask> _ITTaskMapping;

        public TTaskManger()
        {
            _ITTaskMapping = new ConcurrentDictionary<int, ITTask>();
        }

        /// <summary>
        /// 注册TTask
        /// </summary>
        /// <param name="tTask"></param>
        public bool RegisterTask(ITTask tTask)
        {
            // The first task stored under an ID is kept; a later task with the same ID returns
            // false and is not stored.
            if (_ITTaskMapping.ContainsKey(tTask.taskID))
            {
                return false;
            }
            _ITTaskMapping[tTask.taskID] = tTask;
            return true;
        }

        /// <summary>
        /// 通知上层状态Task切换
        /// </summary>
        /// <param name="taskID"></param>
        /// <param name="state"></param>
        public void ChangeConnectState(int taskID,TaskState state)
        {
            if (_ITTaskMapping.ContainsKey(taskID))
            {
                 // The bus dispatches on the stored object's runtime type, e.g. a BleScanTask
                 // reaches only handlers listed for BleScanTask.
                 TTaskBus.Default.ChangeConnectState(_ITTaskMapping[taskID],state);
            }
        }


        /// <summary>
        /// 通知上层Task消息
        /// </summary>
        /// <param name="taskID"></param>
        /// <param name="json"></param>
        public void TaskSendMessage(int taskID,string json)
        {
            if (_ITTaskMapping.ContainsKey(taskID))
            {
                TTaskBus.Default.TaskSendMessage(_ITTaskMapping[taskID], json);
            }
        }


    }
}
