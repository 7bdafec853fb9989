/*
 * BLE scan task carrying a TaskState; the factory builds it for BleTask, and StartTask has an
 * empty body.
 */
using TTManager;

namespace TTManager.Task
{
    public class BleScanTask : TTask
    {
        public TaskState connectState { get; set; }

        public void StartTask()
        {

        }
    }
}
