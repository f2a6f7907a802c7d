/*
 * Keeps a pooled list of prefab instances under grid in step with a data array, and spreads the
 * work over several frames. UpdateGrid cancels any running pass and starts StartUpdateGrid on the
 * task manager's coroutine runner. Each pass gets or creates an item for each index, shows or
 * hides it, and hands shown items to the subclass's UpdateItem.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using EatMe.Scripts.Util;
using BranoVex.Util;
using BranoVex.Util.TaskManager;
using UnityEngine;
using Debug = UnityEngine.Debug;

public abstract class GridView<T, U> : MonoBehaviour where T : MonoBehaviour
{
	public GameObject grid;
	public T prefab;

	private Coroutine updateGridCoroutine;

	private const string CONTINUE_LOG_FORMAT = "Grid View update item {0}~{1} was taking too much time ({2}ms), wait for next frame and continue update.";
	private const string REST_LOG_FORMAT = "Grid View updated rest of items {0}-{1} in {2}ms";

	protected abstract void UpdateItem(T item, U data);
	
	protected List<T> list = new List<T>();

	private Stopwatch updateGridWatch = new Stopwatch();

    protected virtual void Awake()
	{

    }

    /// <summary>
    /// Items are requested in index order starting at zero, so a new instance appended here lands
    /// at index i; created items are kept and reused, not destroyed.
    /// </summary>
    protected T GetItem(int i)
	{
		if (i < list.Count) {
			return list[i];
		}

		var newItem = GameObjectUtil.InstantiatePrefabInChildren<T>(grid, prefab);
		RegisterEvents(newItem);
        list.Add(newItem);
		return newItem;
	}

    protected virtual void UpdateGrid(U[] arr)
    {
        if (updateGridCoroutine != null)
        {
            MonoSingleton<UnityTaskManager>.Instance.StopCoroutine(updateGridCoroutine);
            updateGridCoroutine = null;
        }

        updateGridCoroutine = MonoSingleton<UnityTaskManager>.Instance.StartCoroutine(StartUpdateGrid(arr));
    }

	private IEnumerator StartUpdateGrid(U[] arr)
	{
        if (updateGridWatch.IsRunning)
        {
            updateGridWatch.Stop();
        }
            
        updateGridWatch.Reset();
        
        // Using the larger count means pooled items past the end of the array are visited and
        // hidden.
        var max = Mathf.Max(list.Count, arr.Length);
        var startIdx = 0;
		for (var i = 0; i < max; i++)
		{
			updateGridWatch.Start();
			
			var hasItem = i < arr.Length;
			var item = GetItem(i);

			SetItemActive(item, hasItem, i);

			if (hasItem)
			{
				UpdateItem(item, arr[i]);
			}
			
            updateGridWatch.Stop();
            
            // The stopwatch is not reset for each item, so this compares the time summed since the
            // last yield; at 8ms per item with a 20ms fixed step, it yields after the third item.
            if (updateGridWatch.Elapsed.TotalSeconds > Time.fixedDeltaTime)
            {
	            Debug.LogFormat(CONTINUE_LOG_FORMAT, startIdx, i, updateGridWatch.Elapsed.TotalMilliseconds);
                updateGridWatch.Reset();
                if (i + 1 < max)
                {
                    yield return null;
                    startIdx = i + 1;
                }
            }
		}
		
		if (startIdx > 0)
		{
			Debug.LogFormat(REST_LOG_FORMAT, startIdx, max - 1, updateGridWatch.Elapsed.TotalMilliseconds);
		}
		
        updateGridCoroutine = null;
        OnUpdateGridCompleted();
		yield return null;
	}

    protected virtual void OnUpdateGridCompleted()
    {

    }

	protected virtual void RegisterEvents(T item)
	{

	}

    protected virtual void SetItemActive(T item, bool flag, int idx)
	{
		item.gameObject.SetActive(flag);
	}
}
