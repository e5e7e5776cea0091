/*
 * Replacement for the maker's task scheduler library: finds a task of Windows' Task Scheduler by
 * name and turns it on or off, through the TaskScheduler package.
 */
using Microsoft.Win32.TaskScheduler;

namespace Gigabyte.TaskScheduler
{
    public class TaskSchedulerManagement
    {
        /// <summary>
        /// Whether a task of that name is in the scheduler's root folder.
        /// </summary>
        public bool IsExist(string taskName)
        {
            using (var service = new TaskService())
            using (Task task = service.GetTask(taskName))
            {
                return task != null;
            }
        }

        /// <summary>
        /// Turns the task of that name on or off; nothing happens when there is none.
        /// </summary>
        public void Enable(string taskName, bool enabled)
        {
            using (var service = new TaskService())
            using (Task task = service.GetTask(taskName))
            {
                if (task != null)
                {
                    task.Enabled = enabled;
                }
            }
        }
    }
}
