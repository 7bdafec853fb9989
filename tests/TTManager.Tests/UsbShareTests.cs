/*
 * Tests the USB-share connection against a loopback listener whose free port is published as
 * P2PPort. Each test raises ChangeUsbShare and checks the result. With the cable in, a connection
 * arrives, and StopTask closes it. With the cable out, nothing connects. With no usable adapter,
 * the address comes from P2PRemoteIp instead. The PhoneDisConnectRequest event fires on
 * share-close only while the cable is in.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Tecno.Bluetooth.NSD;
using TTManager.Task;
using TTManger.Module.USB;
using Xunit;

namespace TTManagerTests
{
    /// <summary>
    /// UsbShareService is one instance, so the tests share one class; each starts the task and
    /// stops it at the end. A listener on loopback stands for the phone.
    /// </summary>
    public class UsbShareTests : IDisposable
    {
        private readonly TcpListener _phone = new TcpListener(IPAddress.Loopback, 0);

        public UsbShareTests()
        {
            new USBTask().StartTask();
            _phone.Start();
            UsbShareService.Instance.P2PPort = ((IPEndPoint)_phone.LocalEndpoint).Port;
            DirectMonitorManager.Instance.UsbAdapterName = "lo";
            DirectMonitorManager.Instance.IsUsbOpen = true;
        }

        public void Dispose()
        {
            // A fresh USBTask is stopped here, not the one started in the constructor; the test at
            // 430 relies on StopTask on any instance ending the connection.
            new USBTask().StopTask();
            _phone.Stop();
        }

        private TcpClient AcceptPhoneConnection()
        {
            Task<TcpClient> accept = _phone.AcceptTcpClientAsync();
            Assert.True(accept.Wait(5000), "no connection on P2PPort");
            return accept.Result;
        }

        [Fact]
        public void ShareOpen_ConnectsOnP2PPort_AndStopTaskClosesIt()
        {
            DirectMonitorManager.Instance.ChangeUsbShare(true);
            using (TcpClient connection = AcceptPhoneConnection())
            {
                connection.ReceiveTimeout = 5000;
                new USBTask().StopTask();
                // ReceiveTimeout caps the blocking Read at five seconds; a result of 0 bytes means
                // the far end closed the connection.
                Assert.Equal(0, connection.GetStream().Read(new byte[1], 0, 1));
            }
        }

        [Fact]
        public void ShareOpen_WithTheCableOut_DoesNotConnect()
        {
            DirectMonitorManager.Instance.IsUsbOpen = false;
            DirectMonitorManager.Instance.ChangeUsbShare(true);
            // A connection would arrive asynchronously, so the test pauses before asking whether
            // one is queued; Pending false means none was attempted.
            Thread.Sleep(300);
            Assert.False(_phone.Pending());
        }

        [Fact]
        public async Task ShareOpen_ConnectsToTheNsdAddressGivenDuringTheWait()
        {
            // No adapter has this name, so GetUSBLocalIp gives (false, ""). Setting "stale" first
            // lets the test see the service clear P2PRemoteIp while it waits. ChangeUsbShare runs
            // on another thread because it is expected to block until an address is supplied.
            DirectMonitorManager.Instance.UsbAdapterName = "no-such-adapter";
            UsbShareService.Instance.P2PRemoteIp = "stale";
            Task opening = Task.Run(() => DirectMonitorManager.Instance.ChangeUsbShare(true), TestContext.Current.CancellationToken);
            Assert.True(SpinWait.SpinUntil(() => UsbShareService.Instance.P2PRemoteIp.Length == 0, 5000));
            UsbShareService.Instance.P2PRemoteIp = "127.0.0.1";
            await opening;
            AcceptPhoneConnection().Dispose();
        }

        [Fact]
        public void ShareClosed_AsksToDisconnectOnlyWhileTheCableIsIn()
        {
            int requests = 0;
            // The first close has the cable in and should raise one request; the second, with the
            // cable out, should raise none, so the count ends at 1.
            UsbShareService.StopUSBEvent count = () => requests++;
            UsbShareService.Instance.PhoneDisConnectRequest += count;
            DirectMonitorManager.Instance.ChangeUsbShare(false);
            DirectMonitorManager.Instance.IsUsbOpen = false;
            DirectMonitorManager.Instance.ChangeUsbShare(false);
            // The handler is removed before the assertion so the counter does not stay subscribed
            // on the single service instance.
            UsbShareService.Instance.PhoneDisConnectRequest -= count;
            Assert.Equal(1, requests);
        }
    }
}
