/*
 * Notification task type with no fields of its own and an empty StartTask.
 */
using System.Threading.Tasks;

namespace TTManager.Task
{
    public class NotifTask:TTask
    {

        public void StartTask()
        {

        }

    }
}
