/*
 * Task that passes its delay to the base Task. On each InvokeTask it increments InvokeCount and
 * returns the wrapped function's result.
 */
using System;

namespace BranoVex.Util.TaskManager
{
    public class RepeatableTask : Task
    {
        internal readonly Func<bool> Task;

        internal long InvokeCount;

        public RepeatableTask(Func<bool> task, long delay) : base(delay)
        {
            Task = task;
        }

        public override bool InvokeTask()
        {
            InvokeCount++;
            return Task();
        }
    }
}
