/*
 * Tests the task factory and the task manager. Each ETaskType must give its own class with the
 * four given fields. A second task with a taken id must be refused. State and message calls must
 * reach every handler type of the task's type and nothing for an unknown id. Handler calls are
 * read back from the static Received queue, filtered by task object, which keeps out calls made
 * for other tests' tasks.
 */
using System.Linq;
using TTManager;
using TTManager.Task;
using Xunit;

namespace TTManagerTests
{
    public class TaskManagerTests
    {
        [Fact]
        public void GreateTask_GivesTheTypesClassWithItsFields()
        {
            string[] topic = { "scan" };
            BleScanTask bleTask = Assert.IsType<BleScanTask>(TTaskFactory.GreateTask(ETaskType.BleTask, 1, "ble", 2, topic));
            Assert.Equal((1, "ble", 2, topic), (bleTask.taskID, bleTask.taskName, bleTask.taskMem, bleTask.taskTopic));
            P2PTask p2pTask = Assert.IsType<P2PTask>(TTaskFactory.GreateTask(ETaskType.P2PTask, 3, "p2p", 4, topic));
            Assert.Equal((3, "p2p", 4, topic), (p2pTask.taskID, p2pTask.taskName, p2pTask.taskMem, p2pTask.taskTopic));
            // A type value of 2 is expected to give null rather than a task.
            Assert.Null(TTaskFactory.GreateTask((ETaskType)2, 5, "none", 0, topic));
        }

        [Fact]
        public void RegisterTask_RefusesARepeatedId()
        {
            TTaskManger manager = new TTaskManger();
            Assert.True(manager.RegisterTask(TTaskFactory.GreateTask(ETaskType.BleTask, 1, "ble", 0, null)));
            // The second task has another type but the same id 1, so the refusal rests on the id
            // alone.
            Assert.False(manager.RegisterTask(TTaskFactory.GreateTask(ETaskType.P2PTask, 1, "p2p", 0, null)));
        }

        [Fact]
        public void StateAndMessage_ReachEveryHandlerOfTheTaskTypeOnly()
        {
            TTaskManger manager = new TTaskManger();
            ITTask task = TTaskFactory.GreateTask(ETaskType.BleTask, 7, "ble", 0, null);
            manager.RegisterTask(task);

            manager.ChangeConnectState(7, TaskState.Running);
            manager.TaskSendMessage(7, "{}");
            // Received.For sorts ordinally, so the order here is alphabetical whatever order the
            // calls came in. BleHandlerB records under its own name though it inherits
            // BleHandlerA, and P2PHandler must not appear.
            Assert.Equal(new[] { "BleHandlerA:Running", "BleHandlerA:{}", "BleHandlerB:Running", "BleHandlerB:{}" }, Received.For(task));

            // Counting the whole queue before and after shows that id 8, never registered, causes
            // no handler call at all.
            int calls = Received.Calls.Count;
            manager.ChangeConnectState(8, TaskState.Running);
            manager.TaskSendMessage(8, "{}");
            Assert.Equal(calls, Received.Calls.Count);
        }

        [Fact]
        public void DefaultBus_KeepsAnAddedHandlerTypeUntilRemoved()
        {
            TTaskManger manager = new TTaskManger();
            ITTask task = TTaskFactory.GreateTask(ETaskType.BleTask, 9, "ble", 0, null);
            manager.RegisterTask(task);

            TTaskBus.Default.RegisterTask<BleScanTask>(typeof(PlainBleHandler));
            manager.ChangeConnectState(9, TaskState.Suspend);
            manager.TaskSendMessage(9, "{}");
            TTaskBus.Default.UNRegisterTask<BleScanTask>(typeof(PlainBleHandler));
            manager.ChangeConnectState(9, TaskState.Running);

            // PlainBleHandler should get only the Suspend call and the message, not the Running
            // call made after removal. Ordinally 'S' sorts before '{', so Suspend comes first; the
            // prefix filter drops the A and B entries.
            Assert.Equal(new[] { "PlainBleHandler:Suspend", "PlainBleHandler:{}" }, Received.For(task).Where(call => call.StartsWith("Plain")));
        }
    }
}
