using System;

namespace BranoVex.Util.TaskManager
{
    /// <summary>
    /// A task UnityTaskManager runs once its start time has passed. Tasks sort by NextStartTime,
    /// the soonest first.
    /// </summary>
    public abstract class Task : IComparable<Task>
    {
        /// <summary>
        /// Milliseconds between queueing (or the previous run) and the next run.
        /// </summary>
        public readonly long Delay;

        /// <summary>
        /// DateTime ticks at which the task is due.
        /// </summary>
        public long NextStartTime { get; set; }

        public bool IsCancelled { get; private set; }

        protected Task(long delay)
        {
            Delay = delay;
        }

        /// <summary>
        /// The manager drops a cancelled task on its next update without running it.
        /// </summary>
        public void Cancel()
        {
            IsCancelled = true;
        }

        /// <summary>
        /// Runs the task; true keeps it queued for another run after Delay.
        /// </summary>
        public abstract bool InvokeTask();

        public int CompareTo(Task other)
        {
            if (other == null)
            {
                return 1;
            }
            return NextStartTime.CompareTo(other.NextStartTime);
        }
    }
}
