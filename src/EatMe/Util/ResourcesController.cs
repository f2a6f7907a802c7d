/*
 * Gives each derived singleton a cache of Resources assets keyed by string, with a reference count
 * per key. LoadResource loads an asset on the first request and counts later requests;
 * ReleaseResource lowers the count and, at zero, drops the entry and asks ResourcesService to
 * schedule Resources.UnloadUnusedAssets. While the game state is TABLE nothing is dropped, and the
 * next state change sweeps every zero-count entry. After each unload pass, ResourcesService raises
 * an event that makes this class log the keys it dropped.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using EatMe.GameData;
using Calleza.Enums;
using BranoVex.Util;
using UnityEngine;
using Debug = BranoVex.Util.Debug;
using System.Linq;
using System.Text;
using EatMe.GameState;

namespace EatMe.Util
{
    public abstract class ResourcesController<T, R> : Singleton<T> where T : Singleton<T>, new() where R : UnityEngine.Object
    {
        #region inner variables
        /// <summary>
        /// Holds the only reference this class keeps to each loaded asset; removing an entry is
        /// what lets UnloadUnusedAssets free it.
        /// </summary>
        protected Dictionary<string, R> resourecsDict;
        /// <summary>
        /// Outstanding loads per key; it has an entry exactly when resourecsDict does, since both
        /// are added and removed together.
        /// </summary>
        protected Dictionary<string, int> referenceCount;
        protected StringBuilder debugLog; 
        protected Stopwatch debugWatch;
        protected Calleza.Enums.GameState latestState;
        protected double lastTimeUnloadAssets;
        /// <summary>
        /// Unloading is blocked only in the TABLE state; assets released then stay cached at a
        /// count of zero or below.
        /// </summary>
        protected bool IsAllowUnloadAssets { get { return latestState != Calleza.Enums.GameState.TABLE; } }
        #endregion

        #region overrided functions
        protected override void OnInitialized()
        {
            resourecsDict = new Dictionary<string, R>();
            referenceCount = new Dictionary<string, int>();
            debugLog = new StringBuilder();
            debugWatch = new Stopwatch();
            // Game state changes trigger a sweep of unreferenced entries, and each completed
            // unload pass triggers the log in UnloadAssets.
            Singleton<GameStateService>.Instance.OnGameStateUpdated += OnGameStateChanged;
            Singleton<ResourcesService>.Instance.OnUnloadAssetsEvent += UnloadAssets;
        }
        #endregion

        #region virtual functions 
        protected virtual void OnGameStateChanged(Calleza.Enums.GameState state)
        {
            latestState = state;
            TryUnloadUnreferencedAssets();
        }

        protected virtual void TryUnloadAsset(string key)
        {
            if (IsAllowUnloadAssets)
            {
                int refCount = 0;
                // Uses <= 0 so that counts pushed below zero by extra releases during TABLE are
                // dropped too; a key with no entry is ignored.
                if (referenceCount.TryGetValue(key, out refCount) && refCount <= 0)
                {
                    resourecsDict.Remove(key);
                    referenceCount.Remove(key);
                    debugLog.AppendLine(key);
                    TryUnloadAssets();
                }
            }
        }

        protected virtual void TryUnloadUnreferencedAssets()
        {
            if (IsAllowUnloadAssets)
            {
                // Iterates over a copy of the keys because TryUnloadAsset removes entries, and
                // removing from a dictionary while enumerating it throws.
                referenceCount.Keys.ToList().ForEach((key) => { TryUnloadAsset(key); });
            }
        }

        protected virtual void TryUnloadAssets()
        {
            if (IsAllowUnloadAssets)
            {
                Singleton<ResourcesService>.Instance.TryUnloadAssets();
            }            
        }

        protected virtual void UnloadAssets()
        {
            // Logs only when this cache dropped something since the last log. The watch is not
            // running before the first log, so that message reports 0.00s; later messages report
            // the gap since the previous one, e.g. 12.50s.
            if(debugLog.ToString().Length > 0)
            {
                if (debugWatch.IsRunning)
                {
                    debugWatch.Stop();
                    lastTimeUnloadAssets = debugWatch.Elapsed.TotalSeconds;
                    debugWatch.Reset();                    
                }
                UnityEngine.Debug.LogFormat("{0}.UnloadAssets. lastTime was {1:F2}s ago :\n{2}", this.GetType().Name, lastTimeUnloadAssets, debugLog.ToString());
                debugLog = new StringBuilder();
                debugWatch.Start();
            }            
        }

        /// <summary>
        /// Load assets
        /// </summary>
        /// <param name="resPathFormat">리소스를 로드할 경로(format 이므로 중괄호 안쓰도록 조심좀..)</param>
        /// <param name="key">리소스 파일이름이자 캐시에 활용할 키</param>
        protected virtual R LoadResource(string resPathFormat, string key)
        {
            R loadedResource = default(R);
            if (resourecsDict.TryGetValue(key, out loadedResource))
            {
                referenceCount[key]++;
            }
            else
            {
                // The key fills the format, so "GameFish/{0}" with a key of K loads "GameFish/K".
                loadedResource = (R)Resources.Load(string.Format(resPathFormat, key));
                // A failed load is neither cached nor counted, so the caller gets null and the
                // next call tries the load again.
                if (loadedResource != null)
                {
                    resourecsDict.Add(key, loadedResource);
                    referenceCount.Add(key, 1);
                }
                else
                {
                    UnityEngine.Debug.LogWarningFormat("{0}.Failed to load {1} : {2}", this.GetType().Name, typeof(R).Name, key);
                }
            }

            return loadedResource;
        }

        protected virtual void ReleaseResource(string key)
        {
            // Keys never loaded, or already dropped, are ignored, so an extra release does nothing
            // once the entry is gone.
            if(resourecsDict.ContainsKey(key))
            {
                referenceCount[key]--;
                TryUnloadAsset(key);
            }
        }
        #endregion
    }
}
