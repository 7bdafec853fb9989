/*
 * P2P task carrying a TaskState; the factory builds it for P2PTask, and StartTask is empty.
 */
using System.Threading.Tasks;

namespace TTManager.Task
{
    public class P2PTask: TTask
    {
        public TaskState connectState { get; set; }
        public void StartTask()
        {

        }
    }
}
