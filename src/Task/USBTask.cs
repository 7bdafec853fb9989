using TTManger.Module.USB;
using TTManager;

namespace TTManager.Task
{
    public class USBTask : TTask
    {
        public void StartTask()
        { 
            UsbShareService.Instance.Start();
        }

        /// <summary>
        /// Stops the NSD helper and the share-change handling through Dispose; the singleton itself
        /// stays in place.
        /// </summary>
        public void StopTask()
        {
            UsbShareService.Instance.Dispose();
        }
    }
}
