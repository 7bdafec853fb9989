/*
 * Runs a console walkthrough of the task manager and the USB-share connection. It builds a
 * BLE-scan task and a P2P task with the factory and registers both, then registers the P2P task a
 * second time. It sends task 2 a Running state and a JSON message so that handlers such as
 * P2PPrintHandler print them. Next it points P2PPort at a loopback listener, names the adapter and
 * marks the cable in, starts a USBTask and raises the share-open event. It then waits for the
 * incoming connection, closes the share, stops the task and reports whether the connection ended.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Tecno.Bluetooth.NSD;
using TTManager;
using TTManager.Task;
using TTManger.Module.USB;

namespace TTManagerExample
{
    /// <summary>
    /// The using program's handler: the bus finds it in this assembly.
    /// </summary>
    public class P2PPrintHandler : ITaskHandler<P2PTask>
    {
        public void ChangeConnectState(P2PTask taskData, TaskState connectState)
        {
            Console.WriteLine($"handler: task {taskData.taskID} state {connectState}");
        }

        public void TaskReceiveMessage(P2PTask taskData, string json)
        {
            Console.WriteLine($"handler: task {taskData.taskID} message {json}");
        }
    }

    public class Program
    {
        public static void Main()
        {
            TTaskManger manager = new TTaskManger();
            ITTask bleTask = TTaskFactory.GreateTask(ETaskType.BleTask, 1, "ble-scan", 0, new[] { "scan" });
            ITTask p2pTask = TTaskFactory.GreateTask(ETaskType.P2PTask, 2, "p2p", 0, new[] { "chat" });
            Console.WriteLine($"register {bleTask.GetType().Name} 1: {manager.RegisterTask(bleTask)}");
            Console.WriteLine($"register {p2pTask.GetType().Name} 2: {manager.RegisterTask(p2pTask)}");
            // The same object again carries an id that is already taken, so the printed result
            // shows how the manager treats a repeated id.
            Console.WriteLine($"register P2PTask 2 again: {manager.RegisterTask(p2pTask)}");
            manager.ChangeConnectState(2, TaskState.Running);
            manager.TaskSendMessage(2, "{\"text\":\"hello\"}");

            // The listener stands for the phone at the far end of its USB network share.
            TcpListener phone = new TcpListener(IPAddress.Loopback, 0);
            phone.Start();
            // The listener was created with port 0, so the system picks a free port; LocalEndpoint
            // only holds that real port after Start.
            UsbShareService.Instance.P2PPort = ((IPEndPoint)phone.LocalEndpoint).Port;
            UsbShareService.Instance.PhoneDisConnectRequest += () => Console.WriteLine("usb: PhoneDisConnectRequest");
            DirectMonitorManager.Instance.UsbAdapterName = "lo";
            DirectMonitorManager.Instance.IsUsbOpen = true;

            USBTask usbTask = new USBTask();
            usbTask.StartTask();
            DirectMonitorManager.Instance.ChangeUsbShare(true);
            Task<TcpClient> accept = phone.AcceptTcpClientAsync();
            // Wait returns false once 5000 ms pass with no client, and the walkthrough ends there.
            if (!accept.Wait(5000))
            {
                Console.WriteLine("phone: no connection");
                return;
            }
            Console.WriteLine($"phone: accepted {accept.Result.Client.RemoteEndPoint} on port {UsbShareService.Instance.P2PPort}");
            DirectMonitorManager.Instance.ChangeUsbShare(false);
            usbTask.StopTask();
            // A Read that returns 0 bytes means the far end closed the connection, so this prints
            // true when StopTask has closed it.
            Console.WriteLine($"phone: closed after StopTask: {accept.Result.GetStream().Read(new byte[1], 0, 1) == 0}");
            phone.Stop();

            new NFCTask().StartTask();
        }
    }
}
