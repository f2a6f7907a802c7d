using System.Collections.Generic;
using System.Linq;
using EatMe.Scripts.Util;
using UnityEngine;

namespace EatMe.Pool
{
    /// <summary>
    /// Scene singleton that keeps pooled world items (coins, chests, fish eggs, death effects):
    /// spawned items are live in the world and found by their Id, pooled ones wait to be reused
    /// with new data. Subclasses are registered under this base type, so they fetch themselves
    /// through MonoSingleton&lt;PoolSpawner&lt;TItem, TData&gt;&gt;.Instance and cast down.
    /// </summary>
    public abstract class PoolSpawner<TItem, TData> : MonoSingleton<PoolSpawner<TItem, TData>> where TItem : MonoBehaviour, IPoolItem<TData>
    {
        /// <summary>
        /// Depth of the pooled world items, the same as CoinController.DepthZ and ControllerFishEgg.DepthZ.
        /// </summary>
        protected const float DepthZ = 5f;

        /// <summary>
        /// The item every new instance is copied from.
        /// </summary>
        public TItem prefab;

        protected List<TItem> _spawned = new List<TItem>();
        protected Queue<TItem> _pooled = new Queue<TItem>();

        #region Public functions

        /// <summary>
        /// The live item with this id, or null when none is spawned.
        /// </summary>
        public TItem GetItem(long id)
        {
            return _spawned.FirstOrDefault(item => item.Id == id);
        }

        /// <summary>
        /// One item per data entry, in the same order.
        /// </summary>
        public List<TItem> SpawnItems(IEnumerable<TData> datas)
        {
            return datas.Select(SpawnItem).ToList();
        }

        /// <summary>
        /// Reuses the oldest pooled item, or makes a new one under this object when the pool is
        /// empty. The item is left as the pool kept it; callers place it and show it.
        /// </summary>
        public TItem SpawnItem(TData data)
        {
            TItem item = _pooled.Count > 0 ? _pooled.Dequeue() : InstantiateNewItem(this.transform);
            item.SetData(data);
            _spawned.Add(item);
            return item;
        }

        /// <summary>
        /// Returns every live item to the pool. forceCleanup comes from ClearGame; disabling is
        /// immediate either way, so both cleanups do the same here.
        /// </summary>
        public void DisableAllItems(bool forceCleanup)
        {
            _spawned.ToList().ForEach(Disable);
        }

        #endregion

        #region Protected functions

        protected TItem InstantiateNewItem(Transform parent)
        {
            TItem item = Instantiate(prefab);
            item.transform.SetParent(parent);
            // A destroyed item leaves both lists, so it is never handed out again.
            item.OnDestroyed += () =>
            {
                _spawned.Remove(item);
                _pooled = new Queue<TItem>(_pooled.Where(pooled => pooled != item));
            };
            return item;
        }

        /// <summary>
        /// Hides the item and moves it from the live list to the pool.
        /// </summary>
        protected virtual void Disable(TItem item)
        {
            item.gameObject.SetActive(false);
            _spawned.Remove(item);
            _pooled.Enqueue(item);
        }

        #endregion
    }
}
