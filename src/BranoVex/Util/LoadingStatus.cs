/*
 * Tracks loading progress as a tree of statuses, each holding its own value from 0 to 1. Reading
 * Progress averages every node in the subtree with equal weight, so a parent reaches 1 only when
 * it and all its descendants do. Children are attached through the constructor or
 * SetChildLoadingStatus. Setting Progress reports the value to OnProgressUpdated before the range
 * check.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace BranoVex.Util
{
    public class LoadingStatus
    {
        public static readonly float COMPLETED_PROGRESS = 1.0f;

        public readonly string Name;
        protected float progress;

        /// <summary>
        /// Receives the raw value passed to this node's Progress setter, including out-of-range
        /// values that are then rejected. Changes in children do not call it.
        /// </summary>
        internal Action<float> OnProgressUpdated;

        private List<LoadingStatus> ChildrenLoadingStatuses;

        public LoadingStatus(string name, LoadingStatus childLoadingStatus = null)
        {
            Name = name;
            SetChildLoadingStatus(childLoadingStatus);
        }

        /// <summary>
        /// Built already complete by writing progress directly, so no OnProgressUpdated call
        /// happens. The name gets a prefix, e.g. "score" gives COMPLETED_LOADING:score.
        /// </summary>
        public static LoadingStatus COMPLETED_LOADING_STATUS(string name = "")
        {
            return new LoadingStatus("COMPLETED_LOADING:" + name)
            {
                progress = COMPLETED_PROGRESS
            };
        }

        /// <summary>
        /// Counts this node plus every descendant, recursively.
        /// </summary>
        private int StatusesCount
        {
            get
            {
                int count = 1;
                if (ChildrenLoadingStatuses != null)
                {
                    foreach (LoadingStatus loadingStatus in ChildrenLoadingStatuses)
                    {
                        count += loadingStatus.StatusesCount;
                    }
                }
                return count;
            }
        }

        private float TotalProgress
        {
            get
            {
                float progressSum = progress;
                if (ChildrenLoadingStatuses != null)
                {
                    foreach (LoadingStatus loadingStatus in ChildrenLoadingStatuses)
                    {
                        progressSum += loadingStatus.TotalProgress;
                    }
                }
                return progressSum;
            }
        }

        public virtual float Progress
        {
            // Example: a parent at 0 with children at 1.0 and 0.5 gives (0 + 1.0 + 0.5) / 3 = 0.5.
            get { return TotalProgress / StatusesCount; }
            set
            {
                if (OnProgressUpdated != null)
                {
                    OnProgressUpdated(value);
                }
                // Values outside 0..1 are logged and leave the stored progress unchanged; 0 and 1
                // themselves are accepted.
                if (value > 1)
                {
                    Debug.LogError("Cannot set loading status greater than 1");
                }
                else if (value < 0)
                {
                    Debug.LogError("Cannot set loading status less than 0");
                }
                else
                {
                    progress = value;
                }
            }
        }

        public LoadingStatus SetChildLoadingStatus(LoadingStatus childLoadingStatus)
        {
            if (childLoadingStatus != null)
            {
                if (Debug.isDebugBuild)
                {
                    var sb = new StringBuilder("Setting child LoadingStatus.\nPARENT:");
                    PrintHierarchy(sb, 1);
                    sb.Append("\nAPPENDED CHILD:");
                    childLoadingStatus.PrintHierarchy(sb, 1);
                }
                SetChildLoadingStatusInternal(childLoadingStatus);
            }
            return this;
        }

        private void PrintHierarchy(StringBuilder sb, int indentLevel)
        {
            sb.Append("\n").Append(new string('\t', indentLevel)).
                Append(" LoadingStatus hc=").Append(GetHashCode()).
                Append(" name=").Append(Name);
            if (ChildrenLoadingStatuses != null)
            {
                foreach (LoadingStatus loadingStatus in ChildrenLoadingStatuses)
                {
                    loadingStatus.PrintHierarchy(sb, indentLevel + 1);
                }
            }
        }

        /// <summary>
        /// Refuses to add a status to itself or to add the same child twice, so each child counts
        /// once in the average.
        /// </summary>
        public LoadingStatus SetChildLoadingStatusInternal(LoadingStatus childLoadingStatus)
        {
            if (childLoadingStatus != this)
            {
                if (ChildrenLoadingStatuses == null)
                {
                    ChildrenLoadingStatuses = new List<LoadingStatus>();
                }
                if (!ChildrenLoadingStatuses.Contains(childLoadingStatus))
                {
                    ChildrenLoadingStatuses.Add(childLoadingStatus);
                }
            }
            return this;
        }

        public bool IsDone
        {
            // Exact float comparison with 1.0; e.g. two nodes both at 1 average to exactly 1.
            get { return Progress == COMPLETED_PROGRESS; }
        }
    }
}
