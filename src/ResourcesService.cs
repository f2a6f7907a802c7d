/*
 * Owns one instantiated copy of each UI resource prefab, loaded lazily from Resources at
 * "Util/<TypeName>" and cached by component type, and offers sprite and prefab lookups that
 * forward to those components. Each lookup catches any exception, logs its message and returns
 * null, so a missing prefab or component shows up as a null result rather than a throw. It also
 * merges unload requests from the ResourcesController caches into one Resources.UnloadUnusedAssets
 * call, then raises OnUnloadAssetsEvent so those caches can log what they dropped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EatMe.GameData;
using BranoVex.Util;
using EatMe.Character;
using Calleza.Enums;
using Calleza.Packets;
using EatMe.Scripts.Util;
using BranoVex.Util.TaskManager;
using EatMe.Tournament;
using Debug = BranoVex.Util.Debug;


public class ResourcesService : Singleton<ResourcesService>
{
    #region inner variables
    /// <summary>
    /// Maps each component type to the scene instance created from its prefab, not to the prefab
    /// asset.
    /// </summary>
    protected Dictionary<Type, GameObject> prefabs;
    private const string RESOURCES_PATH_FORAMT = "Util/{0}";
    #endregion

    #region Public properties
    /// <summary>
    /// True from the moment an unload is scheduled until it runs; further requests in that window
    /// are dropped.
    /// </summary>
    private bool IsWaitingForUnloadAssets;
    #endregion

    #region public functions
    /// <summary>
    /// Raised after each UnloadUnusedAssets call made by UnloadAssets; ResourcesController
    /// instances subscribe to it.
    /// </summary>
    public event Action OnUnloadAssetsEvent;
    #endregion

    #region overrided functions
    protected override void OnInitialized()
    {
        prefabs = new Dictionary<Type, GameObject>();
    }
    #endregion

    #region public function
    /// <summary>
    /// Creates the lobby resource instances up front; each call does nothing if that type is
    /// already cached.
    /// </summary>
    public void LoadLobbyAssets()
    {
        GetResources<ShopItemIcons>();
        GetResources<FishCardResources>();
        GetResources<FishBowlResources>();
        GetResources<SkillAttributesResources>();
        GetResources<ItemBackgroundResources>();
        GetResources<BonusIconResources>();
        GetResources<TournamentTierResources>();
        GetResources<ChallengeIconResources>();
        GetResources<ChallengeEmblemResources>(); 
        GetResources<BuffsIconResources>();
    }

    /// <summary>
    /// Destroys the lobby resource instances. The waits, one frame and then to the end of that
    /// frame, let Object.Destroy take effect before unused assets are unloaded.
    /// </summary>
    private IEnumerator StartUnloadAssets()
    {
        UnloadResources<ShopItemIcons>();     
        UnloadResources<FishCardResources>();       
        UnloadResources<FishBowlResources>();
        UnloadResources<SkillAttributesResources>();          
        UnloadResources<ItemBackgroundResources>();          
        UnloadResources<BonusIconResources>();
        UnloadResources<TournamentTierResources>();
        UnloadResources<ChallengeIconResources>();
        UnloadResources<ChallengeEmblemResources>();
        UnloadResources<BuffsIconResources>();

        yield return null; 
        yield return new WaitForEndOfFrame();

        // Skipped when an unload is already scheduled, since that call will unload unused assets
        // too.
        if(!IsWaitingForUnloadAssets)
        {
            UnloadAssets();
        }
    }

    /// <summary>
    /// After this, the next GetResources for the type instantiates a fresh copy.
    /// </summary>
    protected void UnloadResources<T>() where T : MonoBehaviour
    {
        Type type = typeof(T);
        GameObject res = null;
        if (prefabs.TryGetValue(type, out res))
        {
            UnityEngine.Object.Destroy(res);
            prefabs.Remove(type);
        }
    }

    //lazy load resources by T
    protected T GetResources<T>() where T : MonoBehaviour
    {
        Type type = typeof(T);
        GameObject res = null;
        
        if (!prefabs.TryGetValue(type, out res))
        {
            // For FishCardResources the path is "Util/FishCardResources"; the short type name is
            // used, without its namespace.
            var prefab = UnityEngine.Resources.Load(string.Format(RESOURCES_PATH_FORAMT, type.Name));
            if (prefab != null)
            {
                res = UnityEngine.Object.Instantiate(prefab as GameObject);
                prefabs.Add(type, res);
            }
            else
            {
                Debug.LogWarningFormat("Failed to load resources ! Given path not found : {0}", string.Format(RESOURCES_PATH_FORAMT, type.Name));
                // Returns null without caching, so each later call retries the load and warns
                // again; the public getters then throw on the null, and their catch logs it.
                return null;
            }

        }

        // Gives null if the instantiated prefab lacks a T component.
        return res.GetComponent<T>();
    }

    public Sprite GetSkillStatSprite(SkillStatType statType)
    {        
        try
        {
            return GetResources<LobbySkillIcons>().GetSkillStatSprite(statType);
        }
        catch (Exception e)
        {
            Debug.LogWarning(e.Message);
            return null;
        }
    }

    public Sprite GetSkillIconSprite(FishType fishType)
    {
        try
        {
            return GetResources<LobbySkillIcons>().GetSkillIconSprite(fishType);
        }
        catch (Exception e)
        {
            Debug.LogWarning(e.Message);
            return null;
        }
    }

    public Sprite GetFishBowlTemplateIcon(FishBowlTemplate reward, bool isSingleReward = false)
    {        
        // Chooses the icon id from the product type: a CHEST reward whose rarity has the value 3
        // asks for shop icon (CHEST, 3), and both currencies use id 0.
        ProductType productType = reward.GetRewardImageType(isSingleReward);
        int itemId = 0;
        switch (productType)
        {
            case ProductType.CHIPS:
            case ProductType.PREMIUM_CURRENCY:
                itemId = 0;
                break;
            case ProductType.ITEM:
                itemId = reward.templateId;
                break;
            case ProductType.CHEST:
                itemId = (int)reward.rarity;
                break;
            default:
                // Unsupported types still go on to GetShopItemIcon with id 0.
                Debug.LogWarningFormat("=== GetFishBowlTemplateIcon Failed. ProductType not supported :{0}", productType);
                break;
        }

        return GetShopItemIcon(productType, itemId);
    }

    public Sprite GetShopItemIcon(ProductType productType, int ItemId)
    {
        try
        {
            return GetResources<ShopItemIcons>().GetShopIconSprite(productType, ItemId);
        }
        catch (Exception e)
        {
            Debug.LogWarning(e.Message);
            return null;
        }
    }

    public Sprite GetPackageFishTankBanner(CurrencyType currency, int index, bool small=false)
    {
        try
        {
            // The small flag overrides the currency: small always gives the small package banner;
            // otherwise DIAMOND gives the tank banner and any other currency the package banner.
            if (small)
            {
                return GetResources<ShopItemIcons>().GetPackageSmallBanner(index);
            }
            return currency == CurrencyType.DIAMOND ? GetResources<ShopItemIcons>().GetTankBanner(index) : GetResources<ShopItemIcons>().GetPackageBanner(index);
        }
        catch (Exception e)
        {
            Debug.LogWarning(e.Message);
            return null;
        }
    }

    public FishCardResource GetFishCardResource(Rarity rarity)
    {
        try
        {
            return GetResources<FishCardResources>().GetFishCardResource(rarity);
        }
        catch (Exception e)
        {
            Debug.LogWarning(e.Message);
            return null;
        }
    }

    public GameObject GetFishBowlPrefab(FishBowlRarity fishBowlRarity)
    {
        try
        {
            return GetResources<FishBowlResources>().GetFishBowlPrefab(fishBowlRarity);
        }
        catch (Exception e)
        {
            Debug.LogWarning(e.Message);
            return null;
        }
    }

    public Sprite GetSkillAttributeIcon(SkillAttributesType type)
    {
        try
        {
            return GetResources<SkillAttributesResources>().GetIcon(type);
        }
        catch (Exception e)
        {
            Debug.LogWarning(e.Message);
            return null;
        }
    }

    public Sprite GetSkillAttributeIcon(SkillStatType type)
    {
        try
        {
            return GetResources<SkillAttributesResources>().GetIcon(type);
        }
        catch (Exception e)
        {
            Debug.LogWarning(e.Message);
            return null;
        }
    }

    public Sprite GetItemBGSprite(Rarity rarity)
    {
        try
        {
            return GetResources<ItemBackgroundResources>().GetItemBackgroundSprite(rarity);
        }
        catch(Exception e)
        {
            Debug.LogWarning(e.Message);
            return null;
        }
    }

    public Sprite GetBonusIcon(BonusType type)
    {
        try
        {
            return GetResources<BonusIconResources>().GetBonusIcon(type);
        }
        catch (Exception e)
        {
            Debug.LogWarning(e.Message);
            return null;
        }
    }

    public Sprite GetTierIcon(TournamentTier tierType)
    {
        try
        {
            return GetResources<TournamentTierResources>().GetTierIconSprite(tierType);
        }
        catch(Exception e)
        {
            Debug.LogWarning(e.Message);
            return null;
        }
    }

    public Sprite GetCrownSprite(int rank)
    {
        try
        {
            // FishHatResources is not among the lobby assets, so it is instantiated on first use
            // here and is not destroyed by StartUnloadAssets.
            return GetResources<FishHatResources>().GetCrownSprite(rank);
        }
        catch (Exception e)
        {
            Debug.LogWarning(e.Message);
            return null;
        }
    }

    public Sprite GetHatSprite(int hat_id)
    {
        try
        {
            return GetResources<FishHatResources>().GetHatSprite(hat_id);
        }
        catch(Exception e)
        {
            Debug.LogWarning(e.Message);
            return null;
        }
    }

    public Sprite GetChallengeEmblem(ChallengeIconType challengeType)
    {
        try
        {
            return GetResources<ChallengeEmblemResources>().GetChallengeEmblemSprite(challengeType);
        }
        catch (Exception e)
        {
            Debug.LogWarning(e.Message);
            return null;
        }
    }    
    
    public Sprite GetChallengeIcon(ChallengeIconType challengeType)
    {
        try
        {
            return GetResources<ChallengeIconResources>().GetChallengeIconSprite(challengeType);
        }
        catch (Exception e)
        {
            Debug.LogWarning(e.Message);
            return null;
        }
    }

    public Sprite GetBuffsIcon(short buffId)
    {
        try
        {
            return GetResources<BuffsIconResources>().GetBuffsIcon(buffId);
        }
        catch (Exception e)
        {
            Debug.LogWarning(e.Message);
            return null;
        }
    }

    public void TryUnloadAssets()
    {
        // Also requires the task manager to exist; without it the request is dropped and the flag
        // stays false, so a later call can try again.
        if (!IsWaitingForUnloadAssets
            && MonoSingleton<UnityTaskManager>.Instance != null)
        {
            IsWaitingForUnloadAssets = true;
            // The unload runs after one fixed timestep, so the calls arriving in the meantime,
            // e.g. several releases in one frame, share a single UnloadUnusedAssets.
            MonoSingleton<UnityTaskManager>.Instance.StartWaitForSeconds(Time.fixedDeltaTime, UnloadAssets);
        }
    }

    private void UnloadAssets()
    {
        UnityEngine.Resources.UnloadUnusedAssets();
        // The flag is cleared before the event is raised, so a handler that requests another
        // unload schedules a new one.
        IsWaitingForUnloadAssets = false;
        if(OnUnloadAssetsEvent != null)
        {
            OnUnloadAssetsEvent();
        }
    }
    #endregion
}
