// Stand-in for the maker's Tecno.Bluetooth.NFC.NFCTPHelper, the NFC tap helper. The NFC reader is
// a device this machine lacks, so starting a tap only logs.
using Tecno.Helper;

namespace Tecno.Bluetooth.NFC
{
    public class NFCTPHelper
    {
        public static NFCTPHelper Instance { get; } = new NFCTPHelper();

        public NFCTPHelper GetInstance()
        {
            Log.DTag("NFC", "开始碰一碰（本机无NFC读卡器）");
            return this;
        }
    }
}
