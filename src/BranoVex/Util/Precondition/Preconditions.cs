/*
 * Guard helpers that do nothing when the check passes and throw otherwise. They throw either the
 * exception the caller supplied or a nested exception type carrying the message.
 */
using System;

namespace BranoVex.Util.Precondition
{
    public static class Preconditions
    {
        /// <summary>
        /// The caller constructs the exception argument before the call, even when the check
        /// passes.
        /// </summary>
        public static void CheckArgument(bool expression, Exception exception)
        {
            if (!expression)
                throw exception;
        }

        public static void CheckArgument(bool expression, string errorMsg)
        {
            if (!expression)
                throw new FailedCheckArgumentCondition(errorMsg);
        }

        /// <summary>
        /// objectToCheck is typed object, so this tests the reference only and does not use
        /// UnityEngine.Object's overloaded null check.
        /// </summary>
        public static void CheckNotNullCondition(object objectToCheck, string errorMsg)
        {
            if (objectToCheck == null)
                throw new FailedCheckNotNullCondition(errorMsg);
        }

        public static void CheckNotNullCondition(object objectToCheck, Exception exception)
        {
            if (objectToCheck == null)
                throw exception;
        }

        #region exceptions

        public class FailedCheckArgumentCondition : Exception
        {
            public FailedCheckArgumentCondition(string msg) : base(msg)
            {
            }
        }

        public class FailedCheckNotNullCondition : Exception
        {
            public FailedCheckNotNullCondition(string msg) : base(msg)
            {
            }
        }

        #endregion
    }
}
