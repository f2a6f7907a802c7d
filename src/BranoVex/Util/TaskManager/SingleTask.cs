using System;

namespace BranoVex.Util.TaskManager
{
    /// <summary>
    /// Runs its action once, Delay milliseconds after it is queued.
    /// </summary>
    public class SingleTask : Task
    {
        internal readonly Action Task;

        public SingleTask(Action task, long delay) : base(delay)
        {
            Task = task;
        }

        public override bool InvokeTask()
        {
            Task();
            return false;
        }
    }
}
