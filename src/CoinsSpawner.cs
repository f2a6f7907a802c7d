/*
 * Wraps the generic pool spawner for coins, which are keyed by each SpecialObjectData's uniqueId.
 * Spawning names the coin after its id, places it at the data's X/Y on the fixed coin depth and
 * scales it from its radius. Eating goes through CoinController.BeEaten, which calls back into
 * RemoveCoin to disable the pooled item.
 */
using EatMe.Pool;
using Calleza.Packets;
using UnityEngine;

public class CoinsSpawner : PoolSpawner<CoinController, SpecialObjectData>
{
    public static CoinsSpawner GetInstance()
    {
        return Instance as CoinsSpawner;
    }
    
    public void SpawnExistingCoin(SpecialObjectData coinSpecialObjectData) 
    {
        SpecialObjectData coinData = coinSpecialObjectData;
        // A duplicate id only logs an error, and spawning still goes ahead. GetItem's result is
        // tested with Unity's object-to-bool conversion, which is false for null or destroyed
        // objects.
        if (GetItem(coinData.uniqueId))
        {
            Debug.LogError("Spawning coin: " + coinData.uniqueId + " already exists!");
        }
        
        SpawnItems( new [] { coinSpecialObjectData } ).ForEach( coin =>
        {
            coin.gameObject.name = "Coin_" + coin.CoinData.uniqueId;
            coin.transform.position = new Vector3(coin.CoinData.position.X, coin.CoinData.position.Y, CoinController.DepthZ); 
            // Example: radius 2 gives a uniform scale of 2.4.
            coin.transform.localScale = 1.2f *coin.CoinData.radius * Vector3.one;
            coin.gameObject.SetActive(true);
        });

    }
    
    public void SpawnNewCoins(SpecialObjectData coin)
    {
        SpawnExistingCoin(coin);
    }

    public void CoinEaten(long CoinId)
    {
        CoinController Coin = GetItem(CoinId);
        // An unknown id, such as a coin never spawned here, is ignored.
        if (Coin != null)
        {
            Coin.BeEaten();
        }
    }

    public void RemoveCoin(CoinController coin)
    {
        Disable(coin);
    }
    public void RemoveCoin(long CoinId)
    {
        Disable(GetItem(CoinId));
    }

    public void RemoveAllCoins(bool forceCleanup)
    {
        DisableAllItems(forceCleanup);
    }

    public CoinController GetCoin(long CoinId)
    {
        return GetItem(CoinId);
    }
}
