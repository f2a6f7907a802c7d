/*
 * Supplies crown sprites from an inspector-set array indexed by rank, and hat sprites loaded on
 * demand from Resources at "hats/hat_<id>" and cached by id. The cached hat sprites are unloaded
 * when the component is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class FishHatResources : MonoBehaviour
{
    #region inner variables
    protected Dictionary<int, Sprite> hatResources;
    protected const string HAT_PATH_FORMAT = "hats/hat_{0}";
    public Sprite[] crownSprites;

    #endregion

    #region Unity API

    private void Awake()
    {
        hatResources = new Dictionary<int, Sprite>();
    }

    #endregion

    #region public functions
    public Sprite GetCrownSprite(int rank)
    {
        // Ranks outside 0 to crownSprites.Length - 1, negative ones included, give null.
        if(rank >= 0 && rank < crownSprites.Length)
        {
            return crownSprites[rank];
        }

        return null;
    }

    public Sprite GetHatSprite(int hat_id)
    {
        if (hat_id >= 0)
        {
            Sprite sprite = null;
            // For hat 7 the path is "hats/hat_7"; a failed load is logged but not cached, so every
            // later call for that id loads and warns again.
            if (!hatResources.TryGetValue(hat_id, out sprite))
            {
                //사전에 아이콘 불러오기
                sprite = Resources.Load<Sprite>(string.Format(HAT_PATH_FORMAT, hat_id));
                if (sprite != null)
                {
                    hatResources.Add(hat_id, sprite);
                }
                else
                {
                    Debug.LogWarningFormat("Failed to load hat sprite : {0}", hat_id);
                    return null;
                }
            }

            return sprite;
        }

        return null;
    }
    #endregion

    #region Class functions
    private void OnDestroy()
    {
        UnloadHatSprites();             
    }

    //사전에 불러온 리소스는 해제해준다.
    private void UnloadHatSprites()
    {
        if (hatResources != null)
        {
            foreach (var key in hatResources.Keys)
            {
                Sprite icon = null;
                if (hatResources.TryGetValue(key, out icon))
                {
                    // Resources.UnloadAsset frees each sprite's asset memory; the dictionary is
                    // cleared after the loop, because clearing it during enumeration would throw.
                    Resources.UnloadAsset(icon);
                }
            }

            hatResources.Clear();
        }
    }
    #endregion
}
