// Stand-in for the maker's Tecno.Bluetooth.NSD.NsdUSBHelper. No phone announces itself over NSD
// on this machine, so the search only logs; the socket to the phone is a real TCP connection.
using System;
using System.Net.Sockets;
using Tecno.Helper;

namespace Tecno.Bluetooth.NSD
{
    public class NsdUSBHelper
    {
        public static NsdUSBHelper Instance { get; } = new NsdUSBHelper();

        private TcpClient _client;

        public void NsdSearchTask()
        {
            Log.DTag("NSD", "开始搜索");
        }

        /// <summary>
        /// Connects in the background and keeps the connection until Stop.
        /// </summary>
        public async void SocketConnectTask(string ip, int port)
        {
            Stop();
            TcpClient client = new TcpClient();
            _client = client;
            try
            {
                await client.ConnectAsync(ip, port);
            }
            catch (Exception e)
            {
                Log.ETag("NSD", $"连接 {ip}:{port} 失败: {e.Message}");
            }
        }

        public void Stop()
        {
            _client?.Close();
            _client = null;
        }
    }
}
