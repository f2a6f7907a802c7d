/*
 * Keeps the food on screen in step with server food data through a pool of reused controllers.
 * Live controllers are indexed by food id, and incoming food waits in a pending list. A coroutine
 * drains that list in order under a per-frame time budget, taking a pooled controller for each
 * entry and creating one when the pool is empty. Eaten food either has its controller reused at
 * once for the oldest pending entry or goes back to the pool. When the component wakes, a second
 * coroutine fills the pool up to 380 controllers the same way.
 */
using EatMe.Food;
using EatMe.Scripts.GameData;
using EatMe.Scripts.Util;
using Calleza.Packets;
using BranoVex.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using Debug = BranoVex.Util.Debug;

public class FoodSpawner : MonoSingleton<FoodSpawner> 
{
    public FoodController SpawnPrefab;
    private const int MAX_FOOD = 380;

    /// <summary>
    /// Holds one live controller per food id; each must carry that same id as its `FoodId`.
    /// </summary>
    protected readonly Dictionary<short, FoodController> spawnedFood = new Dictionary<short, FoodController>();

    private readonly Queue<FoodController> pooledFoodController = new Queue<FoodController>();
    protected readonly List<FoodData> pendingSpawnFood = new List<FoodData>();

    private Coroutine spawnTask;

    protected virtual float DefaultFoodRadius { get { return GameDataContainer.WorldData.DefaultFoodRadius; } }

    protected override void Awake()
    {
        base.Awake();
        StartCoroutine(StartPreSpawningFood());
    }

    public bool AnyFoodExists(short[] foodIds)
    {
        return foodIds.Any(foodId => GetFoodController(foodId) != null);
    }

    public void FoodsEaten(short[] foodIds)
    {
        foreach (short t in foodIds)
        {
            // While food is pending, an eaten item's controller is moved straight to the oldest
            // pending entry. For example, with eaten ids [3, 7] and one pending entry A,
            // controller 3 becomes A and food 7 is removed the usual way.
            if(pendingSpawnFood.Count>0)
            {
                if (ReplaceFoodParticle(t, pendingSpawnFood[0]))
                {
                    pendingSpawnFood.RemoveAt(0);
                }
                else{
                    FoodEaten(t);               
                }
            }
            else{
                FoodEaten(t);
            }
         
        }
    }

    protected void FoodEaten(short foodId)
    {
        // Food eaten before it was spawned is dropped from the pending list, but only the first
        // entry with that id.
        FoodData foodData = pendingSpawnFood.FirstOrDefault(fd => fd.FoodId == foodId);
        if (foodData != null)
        {
            pendingSpawnFood.Remove(foodData);
        }
        FoodController foodController = GetFoodController(foodId);
        if (foodController != null)
        {
            RemoveFood(foodController);
        }
    }

    public void AddPendingFoodToSpawn(FoodData[] foodToSpawn)
    {
        // Food is only queued here; `SpawnFood` must be called to start building it.
        if (foodToSpawn.Length > 0)
        {
            pendingSpawnFood.AddRange(foodToSpawn);
        }
    }

    public void SpawnFood()
    {
        // Only one spawn run is active at a time; a later call while one runs adds nothing, and
        // that run picks up any entries added meanwhile.
        if (pendingSpawnFood.Count > 0 && spawnTask == null)
        {
            spawnTask = StartCoroutine(StartSpawningFood());
            return;
        }
    }

    private void RemoveFood(FoodController foodController)
    {
        // The entry must be removed before `Hide`, which resets `FoodId` to -1 and so loses the
        // key.
        spawnedFood.Remove(foodController.FoodId);
        foodController.Hide();
        pooledFoodController.Enqueue(foodController);
    }

    protected FoodController GetFoodController(short foodId = FoodController.DISABLED_FOOD_ID)
    {
        FoodController result;
        return spawnedFood.TryGetValue(foodId, out result) ? result : null;
    }

    protected FoodController GetPooledController()
    {
        return (pooledFoodController.Count > 0) ? pooledFoodController.Dequeue() : null;
    }

    protected bool ReplaceFoodParticle(short foodId, FoodData newFood)
    {
        FoodController foodController = GetFoodController(foodId);
        if (foodController != null)
        {
            // The entry is removed under the old id before `UpdateController` changes the id, then
            // added again under the new one.
            spawnedFood.Remove(foodId);
            foodController.UpdateController(newFood);
            AddFoodControllerToSpawnedList(foodController);
            return true;
        }
        return false;
    }

    protected void AddFoodControllerToSpawnedList(FoodController controller)
    {
        // A controller already holding the same id is hidden and pooled first, so `Add` never
        // meets a duplicate key.
        if (spawnedFood.ContainsKey(controller.FoodId))
        {
            RemoveFood(spawnedFood[controller.FoodId]);
        }
        spawnedFood.Add(controller.FoodId, controller);
    }

    protected void CreateFoodParticle(FoodData food)
    {
        FoodController foodController;
        if (pooledFoodController.Count > 0)
        {
            foodController = GetPooledController();
        }
        else
        {
            CreateNewFoodParticle();
            foodController = GetPooledController();
        }
        foodController.UpdateController(food);
        // The scale equals the radius itself, e.g. a default radius of 0.4 gives a uniform scale
        // of 0.4.
        foodController.transform.localScale = Vector3.one * DefaultFoodRadius;
        AddFoodControllerToSpawnedList(foodController);
    }

    private void CreateNewFoodParticle()
    {
        // Each new instance is parented under the spawner and starts hidden through its own
        // `Awake`.
        FoodController foodController = Instantiate(SpawnPrefab);
        foodController.transform.SetParent(base.transform);
        pooledFoodController.Enqueue(foodController);
    }

    public void RemoveAllFood()
    {
        pendingSpawnFood.Clear();
        // The values are copied to a list because `RemoveFood` changes the dictionary during the
        // loop.
        spawnedFood.Values.ToList<FoodController>().ForEach(new Action<FoodController>(RemoveFood));
    }

    protected IEnumerator StartPreSpawningFood()
    {
        FoodData foodData = null;
        int count = 0;
        int loopCount = 0;
        Stopwatch spawnFoodWatch = new Stopwatch();
        do
        {
            spawnFoodWatch.Start();
            CreateNewFoodParticle();
            spawnFoodWatch.Stop();
            count++;
            // The stopwatch adds up time over several creations and resets only after passing one
            // fixed timestep, so each frame creates as many objects as fit in that budget.
            if (spawnFoodWatch.Elapsed.TotalSeconds >= Time.fixedDeltaTime)
            {
                spawnFoodWatch.Reset();
                loopCount++;
                count = 0;
                yield return null;
            }
        } while (this.pooledFoodController.Count + spawnedFood.Count < MAX_FOOD);
        yield return null;
    }

    protected IEnumerator StartSpawningFood()
    {
        FoodData foodData = null;
        int count = 0;
        int loopCount = 0;
        Stopwatch spawnFoodWatch = new Stopwatch();
        do
        {
            spawnFoodWatch.Start();
            // Pending entries are taken oldest first.
            foodData = pendingSpawnFood[0];
            pendingSpawnFood.RemoveAt(0);
            CreateFoodParticle(foodData);
            spawnFoodWatch.Stop();
            count++;
            if (spawnFoodWatch.Elapsed.TotalSeconds >= Time.fixedDeltaTime)
            {
                spawnFoodWatch.Reset();
                loopCount++;
                count = 0;
                yield return null;
            }
        } while (pendingSpawnFood.Count > 0);
        yield return null;
        StopCoroutine(spawnTask);
        // Clearing the handle lets `SpawnFood` start a new run for food added later.
        spawnTask = null;
    }
}
