/*
 * Reacts to USB network-sharing changes reported by DirectMonitorManager. When sharing opens, it
 * starts an NSD search, polls for the phone's address and then asks NsdUSBHelper to open a socket
 * to that address on P2PPort. When sharing closes while the monitor still reports USB open, it
 * raises PhoneDisConnectRequest. Start subscribes the handler and Dispose removes it and stops
 * NsdUSBHelper, so nothing happens before Start. P2PLocalIp and P2PRemoteIp are public state that
 * is cleared at the start of every connect attempt.
 */
using System;
using System.Threading;
using Tecno.Bluetooth.NSD;
using System.Linq;
using System.Net.Sockets;
using System.Net;
using Tecno.Helper;

namespace TTManger.Module.USB
{
    public class UsbShareService:IDisposable
    {
        private static UsbShareService _instance = null;
        private static readonly object obj = new object();

        public static UsbShareService Instance
        {
            get
            {
                // Double-checked locking: the outer test skips the lock once the instance exists,
                // and the inner test stops two threads that both passed the outer test from
                // creating two instances.
                if (_instance == null)
                {
                    lock (obj)
                    {
                        if (_instance == null)
                        {
                            _instance = new UsbShareService();
                        }
                    }
                }
                return _instance;
            }
        }


        public string P2PLocalIp = string.Empty;
        public string P2PRemoteIp = string.Empty;

        public delegate void StopUSBEvent();
        public event StopUSBEvent PhoneDisConnectRequest;

        /// <summary>
        /// Port handed to NsdUSBHelper.SocketConnectTask on every connect, whichever address is
        /// chosen.
        /// </summary>
        public int P2PPort = 8613;
        public void Start()
        {
            // Each Start call adds one more subscription, so calling it twice without Dispose
            // makes every share change handled twice.
            DirectMonitorManager.Instance.UsbShareChangedAction += Instance_UsbShareChanged;
        }

        private void Instance_UsbShareChanged(bool isOpen)
        {
            Log.D(string.Format("[网络共享]状态改变: {0} ", isOpen));
            if (isOpen) //开启
            {
                SocketConnect();
            }
            else
            {
                // A close event while IsUsbOpen is still true raises PhoneDisConnectRequest; if
                // USB is already reported closed, the event is only logged.
                if (DirectMonitorManager.Instance.IsUsbOpen) //按用户意图关闭
                {
                    Log.D("[USB网络共享] 释放当前USB连接");
                    PhoneDisConnectRequest?.Invoke();
                }
            }
        }

        private void SocketConnect()
        {
            P2PLocalIp = string.Empty;
            P2PRemoteIp = string.Empty;

            // The search is started before polling; the P2PRemoteIp check inside the loop is where
            // an address written by another writer during polling takes priority over the local
            // lookup.
            StartNSDSearch();

            // First IPv4 address of this host, used as P2PLocalIp afterwards only if that field is
            // still empty.
            IPAddress localIP =  Dns.GetHostEntry(Dns.GetHostName())
                .AddressList.FirstOrDefault(t => t.AddressFamily == AddressFamily.InterNetwork);
            string usbIp = string.Empty;

            // usbIp was just set to empty, so this branch is always taken.
            if (string.IsNullOrWhiteSpace(usbIp))
            {
                //连接USB网络,等待连接完成
                bool isWhile = true;
                int tryIndex = 1; // 当前循环次数

                while (isWhile)
                {
                    // Checked at the top of every pass, so USB going down ends the attempt without
                    // any socket connect.
                    if (!DirectMonitorManager.Instance.IsUsbOpen) //按用户意图关闭
                    {
                        Log.ETag("直连","当前USB已断开");
                        return;
                    }

                    // tryIndex starts at 1 and grows only after a failed lookup plus a 500 ms
                    // sleep; after 10 failures it is 11 and the method returns, about 10 × 500 ms
                    // = 5 s of waiting.
                    if (tryIndex > 10)
                    {
                        Log.ETag("直连", "5s内连接超时");
                        return;
                    }

                    //USB连接成功，但手机作为Server通过NSD设置了P2P IP,以ServerIP为准
                    if (!string.IsNullOrWhiteSpace(P2PRemoteIp))
                    {
                        usbIp = P2PRemoteIp;
                        Log.ETag("NSD", "跳出循环 NSD ip地址为: " + usbIp);
                        isWhile = false;
                        break;
                    }

                    // Item1 tells whether a local USB address was found, and Item2 carries that
                    // address when it was.
                    var localIpResult = DirectMonitorManager.Instance.GetUSBLocalIp(); //Client获取本地IP
                    if (!localIpResult.Item1)
                    {
                        Log.ETag("直连", $"当前IP地址为空，尝试重新连接。当前连接次数：{tryIndex}");
                        Thread.Sleep(500);
                        tryIndex = tryIndex + 1;
                    }
                    else
                    {
                        Log.ETag("直连", $"当前IP地址为: {localIpResult.Item2}");
                        usbIp = localIpResult.Item2;
                        isWhile = false;
                        break;
                    }
                }
            }

            // Both fields are filled only if still empty, so an address set elsewhere during
            // polling is kept.
            if (string.IsNullOrWhiteSpace(P2PLocalIp))
            {
                P2PLocalIp = localIP.ToString();
            }

            if (string.IsNullOrWhiteSpace(P2PRemoteIp))
            {
                P2PRemoteIp = usbIp;
            }
            
            Log.DTag("直连", $"直连 USB IP:{usbIp} PORT:{P2PPort}");
            // Reached only when the loop ended by break; both return paths inside the loop skip
            // the connect.
            NsdUSBHelper.Instance.SocketConnectTask(usbIp, P2PPort);
        }

        private void StartNSDSearch()
        {
            NsdUSBHelper.Instance.NsdSearchTask();
        }
         
        #region IDisposable接口
        /// <summary>
        /// Undoes Start's subscription and stops the NSD helper; the singleton stays, so a later
        /// Start subscribes again on the same instance.
        /// </summary>
        public void Dispose()
        {
            DirectMonitorManager.Instance.UsbShareChangedAction -= Instance_UsbShareChanged;
            NsdUSBHelper.Instance.Stop();
        }
        #endregion
    }
}
