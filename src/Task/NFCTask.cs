/*
 * NFC task whose StartTask only calls NFCTPHelper.Instance.GetInstance().
 */
using Tecno.Bluetooth.NFC;
using TTManager;

namespace TTManager.Task
{
    public class NFCTask : TTask
    {
        public void StartTask()
        {
            NFCTPHelper.Instance.GetInstance();
        }
    }
}
