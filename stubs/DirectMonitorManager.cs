// Stand-in for the maker's Tecno.Bluetooth.NSD.DirectMonitorManager, the monitor of the phone's
// USB network share. The phone is a device this machine lacks: ChangeUsbShare stands for the
// phone turning its share on or off, and the adapter it brings up is named by UsbAdapterName.
using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Tecno.Bluetooth.NSD
{
    public class DirectMonitorManager
    {
        public static DirectMonitorManager Instance { get; } = new DirectMonitorManager();

        public event Action<bool> UsbShareChangedAction;

        /// <summary>
        /// The USB cable is in.
        /// </summary>
        public bool IsUsbOpen { get; set; }

        /// <summary>
        /// The network adapter that the phone's share brings up.
        /// </summary>
        public string UsbAdapterName { get; set; }

        /// <summary>
        /// Whether the share's adapter has an IPv4 address, and that address.
        /// </summary>
        public Tuple<bool, string> GetUSBLocalIp()
        {
            IPAddress address = NetworkInterface.GetAllNetworkInterfaces()
                .Where(adapter => adapter.Name == UsbAdapterName)
                .SelectMany(adapter => adapter.GetIPProperties().UnicastAddresses)
                .Select(unicast => unicast.Address)
                .FirstOrDefault(ip => ip.AddressFamily == AddressFamily.InterNetwork);
            if (address == null)
            {
                return Tuple.Create(false, string.Empty);
            }
            return Tuple.Create(true, address.ToString());
        }

        public void ChangeUsbShare(bool isOpen)
        {
            UsbShareChangedAction?.Invoke(isOpen);
        }
    }
}
