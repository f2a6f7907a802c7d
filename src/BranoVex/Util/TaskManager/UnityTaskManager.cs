/*
 * Runs delayed and repeating callbacks from the per-frame Update of a Unity singleton component,
 * and wraps coroutines for frame waits, timed waits, async operations, web loads and batched work.
 * When a task is added it is stamped with a next start time in DateTime ticks and put into a
 * sorted list. Each Update invokes every task whose time has passed: a true result from InvokeTask
 * reschedules it one delay later, and false removes it. While the application is paused no tasks
 * run, and on resume every pending start time is pushed back by the length of the pause.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EatMe.Scripts.Util;
using UnityEngine;

namespace BranoVex.Util.TaskManager
{
    public class UnityTaskManager : MonoSingleton<UnityTaskManager>
    {
        /// <summary>
        /// Set by OnApplicationPause; while true, Update invokes no tasks.
        /// </summary>
        private bool               isPaused;
        /// <summary>
        /// Wall-clock moment the pause began, read on resume to shift task start times.
        /// </summary>
        private DateTime           startPausedTime;

        /// <summary>
        /// List of tasks that should be executed in every frame
        /// if currentTick is greater then execution time
        /// </summary>
        private readonly List<Task> activeTasks = new List<Task>();

        public UnityTaskManager()
        {
        }

        protected override void Awake()
        {
            base.Awake();
        }

        /// <summary>
        /// On resume, a five-second pause adds 50,000,000 ticks to each task's NextStartTime, so
        /// time spent paused does not count toward any delay.
        /// </summary>
        private void OnApplicationPause(bool pauseStatus)
        {
            isPaused = pauseStatus;

            if (isPaused)
            {
                startPausedTime = DateTime.Now;
            }
            else
            {
                activeTasks.ForEach(t =>
                                    {
                                        if (t != null)
                                            t.NextStartTime += (DateTime.Now - startPausedTime).Ticks;
                                    });
            }
        }

        /// <summary>
        /// With runInstantly the function runs once right here and the task is queued only if that
        /// call returns true. Otherwise it is queued and first runs after the delay. The task is
        /// returned in both cases.
        /// </summary>
        public RepeatableTask AddRepetableTask(Func<bool> taskFunction, long delayInMillis = 0, bool runInstantly = false)
        {
            RepeatableTask repeatableTask = new RepeatableTask(taskFunction, delayInMillis);
            if (!runInstantly || repeatableTask.InvokeTask())
            {
                AddTask(repeatableTask);
            }
            return repeatableTask;
        }

        public SingleTask AddTask(Action taskFunction, long delayInMillis = 0)
        {
            SingleTask singleTask = new SingleTask(taskFunction, delayInMillis);
            AddTask(singleTask);
            return singleTask;
        }

        public LoadingStatus ExecuteAsyncOperation(string operationName,
                                                               AsyncOperation asyncOperation,
                                                               Action<AsyncOperation> completeCallback = null)
        {
            // The coroutine updates Progress every frame, so callers can poll the returned object.
            LoadingStatus loadingStatus = new LoadingStatus(operationName, null);
            StartCoroutine(CoroutineFinalizeAsyncOperation(asyncOperation, loadingStatus, completeCallback));
            return loadingStatus;
        }

        private IEnumerator CoroutineFinalizeAsyncOperation(AsyncOperation asyncOperation,
                                                            LoadingStatus loadingStatus,
                                                            Action<AsyncOperation> completeCallback)
        {
            // The do-while records progress at least once before the first yield. The loop ends
            // when the operation is done or its progress equals COMPLETED_PROGRESS.
            do
            {
                loadingStatus.Progress = asyncOperation.progress;
                yield return 0;
            } while (!asyncOperation.isDone && asyncOperation.progress != LoadingStatus.COMPLETED_PROGRESS);

            // Progress is forced to COMPLETED_PROGRESS before the callback, even if the loop ended
            // on isDone.
            loadingStatus.Progress = LoadingStatus.COMPLETED_PROGRESS;
            completeCallback?.Invoke(asyncOperation);
        }

        public void LoadWWW(string url, Action<WWW> onCompleteCallback)
        {
            StartCoroutine(CoroutineAsyncLoadWWWOperation(url, onCompleteCallback));
        }

        private IEnumerator CoroutineAsyncLoadWWWOperation(string url, Action<WWW> onCompleteCallback)
        {
            WWW www = new WWW(url);
            // Yielding the WWW object makes Unity resume this coroutine once the request finishes,
            // so the callback receives a completed request.
            yield return www;
            onCompleteCallback(www);
        }

        /// <summary>
        /// Adds a task to the executing tasks queue
        /// </summary>
        /// <param name="task"></param>
        private void AddTask(Task task)
        {
            lock (activeTasks)
            {
                // Delay is in milliseconds and DateTime ticks are 100 ns, so multiplying by the ticks
                // per millisecond converts units; 250 ms becomes 2,500,000 ticks.
                task.NextStartTime = DateTime.Now.Ticks + task.Delay * TimeSpan.TicksPerMillisecond;
                activeTasks.Add(task);
                activeTasks.Sort();
            }
        }

        public void StartWaitForNextFrame(Action callback)
        {
            StartCoroutine(CoroutineWaitForNextFrame(callback));
        }

        private IEnumerator CoroutineWaitForNextFrame(Action callback)
        {
            // Yielding null resumes the coroutine during the next frame's update.
            yield return null;
            callback();
        }

        public void StartWaitForEndOfFrame(Action callback)
        {
            StartCoroutine(CoroutineWaitForEndOfFrame(callback));
        }

        private IEnumerator CoroutineWaitForEndOfFrame(Action callback)
        {
            // Resumes after the current frame has finished rendering.
            yield return new WaitForEndOfFrame();
            callback();
        }

        public void StartWaitForSeconds(float sec, Action callback)
        {
            StartCoroutine(CoroutineWaitForSeconds(sec, callback));
        }

        private IEnumerator CoroutineWaitForSeconds(float sec, Action callback)
        {
            // WaitForSeconds counts scaled game time, whereas task delays are measured with
            // DateTime.
            yield return new WaitForSeconds(sec);
            callback();
        }

        public void ExecuteInBatches<T>(IEnumerable<T> list, Action<T> actionToExecute, int maxBatchSize = 10, string tag = "", Action finishedCallback = null)
        {
            StartCoroutine(StartExecuteInBatches(list, actionToExecute, maxBatchSize, tag, finishedCallback));
        }

        private IEnumerator StartExecuteInBatches<T>(IEnumerable<T> list, Action<T> actionToExecute, int maxBatchSize, string tag, Action finishedCallback)
        {
            // Yielding the nested coroutine waits until every batch has run before
            // finishedCallback is invoked.
            yield return StartCoroutine(GameObjectUtil.ExecuteInBatches(list, actionToExecute, maxBatchSize, tag));
            finishedCallback?.Invoke();
        }

        /// <summary>
        /// Executes tasks
        /// </summary>
        private void Update()
        {
            if (!isPaused && activeTasks.Count > 0)
            {
                // Null entries are dropped first so the loop below can dereference each task.
                activeTasks.RemoveAll(t => t == null);
                // Iterating over a copy lets Remove, and any AddTask call made from inside a task,
                // change the list without breaking enumeration.
                foreach (Task task in activeTasks.ToArray())
                {
                    if (task.IsCancelled)
                    {
                        activeTasks.Remove(task);
                        continue;
                    }

                    // A task runs only once the current tick is strictly past its start time.
                    if (DateTime.Now.Ticks > task.NextStartTime)
                    {
                        if (task.InvokeTask())
                        {
                            // The next run is measured from when this invocation returned. A 100
                            // ms task whose body takes 20 ms therefore starts again 100 ms after
                            // it finished, not 80 ms.
                            task.NextStartTime = DateTime.Now.Ticks + task.Delay * TimeSpan.TicksPerMillisecond;
                        }
                        else
                        {
                            activeTasks.Remove(task);
                        }
                    }
                }
            }
            // Re-sorting after removals and rescheduling restores the order that AddTask keeps.
            activeTasks.Sort();
        }
    }
}
