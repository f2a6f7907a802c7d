/*
 * Drives one pooled coin or treasure box from server data. SetData stores the record, shows only
 * the child art whose 1-based child index equals the record's subtype, clears leftover bubble
 * triggers and subscribes to the local fish's scale updates. While subscribed, each scale update
 * either pops the bubble and disables the collider once the fish is big enough, or returns the
 * bubble to idle and re-enables the collider. Contact with a player fish that is too small fires a
 * cant-pop trigger. BeEaten hides all art, hands the coin back to CoinsSpawner for disabling and
 * unsubscribes.
 */
using System;
using System.Collections.Generic;
using EatMe.Character;
using EatMe.Pool;
using EatMe.Scripts.GameData;
using EatMe.Scripts.Util;
using EatMe.Util;
using Calleza.Packets;
using UnityEngine;

public class CoinController : MonoBehaviour, IPoolItem<SpecialObjectData>
{
    public event Action OnDestroyed;

    public const float DepthZ = 5f;
    private const int MAX_EXTRAPOLATION_FRAME_COUNT = 60;
    
    private SpecialObjectData _coinData;
    public SpecialObjectData CoinData { get { return _coinData; } }
    public long Id {get { return _coinData.uniqueId; } }
    public sbyte CoinType { get { return _coinData.subType; } }
    public bool IsTreasureBox { get { return this.CoinType == 4 || this.CoinType == 5; } }
    
    public GameObject CoinsParent;
    public Animator BubbleAnimator;
    private List<CoinArtController> CoinArtControllers;
    private float fishRadius;
    private CircleCollider2D _collider;
    private bool isListening;

    private int playerLayer;
    
    private float startMoveTime;
    
    private const string BUBBLE_POP_TRIGGER_KEY = "pop";
    private const string BUBBLE_CANT_POP_TRIGGER_KEY = "cant_pop";
    private const string BUBBLE_IDLE_STATE_NAME = "idle";
    /// <summary>
    /// Used in OnTriggerEnter2D: with radius 2, a fish whose x scale is below 2.2 gets the cant-pop
    /// animation.
    /// </summary>
    private float scaleDiff = 1.1f;

    private void Awake()
    {
        playerLayer = LayerMask.NameToLayer("Players");
        CoinArtControllers = new List<CoinArtController>();
        _collider = this.gameObject.GetComponent<CircleCollider2D>();
        // Each child gets an art controller tagged i + 1, so child 0 matches subtype 1, child 1
        // matches subtype 2, and so on; all start hidden until ShowCoin picks one.
        for (int i = 0; i < CoinsParent.transform.childCount; i++)
        {
            Transform coinChild = CoinsParent.transform.GetChild(i);
            CoinArtController controller = coinChild.gameObject.AddComponent<CoinArtController>();
            controller.CoinType = (byte)(i + 1);
            controller.SetCoinSpritesEnable(false);
            CoinArtControllers.Add(controller);
        }
    }

    public void SetData(SpecialObjectData data)
    {
        _coinData = data;
        ShowCoin();
        // Pooled coins are reused, so triggers left set from a previous life are cleared; the
        // guard skips this before the animator has initialized.
        ResetTriggers();

        // The isListening flag makes a repeated SetData without BeEaten leave exactly one
        // subscription.
        AddListener();
    }

    private void ResetTriggers()
    {
        if (BubbleAnimator.isInitialized)
        {
            BubbleAnimator.ResetTrigger(BUBBLE_POP_TRIGGER_KEY);
            BubbleAnimator.ResetTrigger(BUBBLE_CANT_POP_TRIGGER_KEY);
        }
    }
    
    private void OnDestroy()
    {
        OnDestroyed?.Invoke();
    }
    
    private void ShowCoin()
    {
        if (_coinData != null)
        {
            // The sbyte subtype and byte tag are compared as ints, so a subtype of zero, a
            // negative one, or one past the child count leaves every art hidden.
            CoinArtControllers.ForEach( controller => controller.SetCoinSpritesEnable(controller.CoinType == CoinType));
        }
    }

    public void BeEaten()
    {
        CoinArtControllers.ForEach( controller => controller.SetCoinSpritesEnable(false));
        CoinsSpawner.GetInstance().RemoveCoin(this);
        RemoveListener();
    }

    private void AddListener()
    {
        if (!isListening)
        {
            MonoSingleton<CharacterManager>.Instance.OnMyFishScaleUpdate += OnFishSizeUpdate;
            isListening = true;
        }
    }

    private void RemoveListener()
    {
        if (isListening)
        {
            MonoSingleton<CharacterManager>.Instance.OnMyFishScaleUpdate -= OnFishSizeUpdate;
            isListening = false;
        }
    }
    
    private void OnFishSizeUpdate(float fishScale)
    {
        // Example: radius 2 and a required difference of 1.2 means a fish scale of 2.4 or more
        // suppresses the bubble.
        var shouldSupressBubbles = fishScale >= _coinData.radius * GameDataContainer.WorldData.RequiredSizeDifferenceToEatEater;
        if (shouldSupressBubbles)
        {
            // Popping only from idle keeps repeated scale updates from re-firing the trigger.
            if (BubbleAnimator.GetCurrentAnimatorStateInfo(0).IsName(BUBBLE_IDLE_STATE_NAME))
            {
                BubbleAnimator.SetTrigger(BUBBLE_POP_TRIGGER_KEY);
            }
        }
        else
        {
            // This checks the state named by the pop key; if the bubble is in it and the fish has
            // shrunk back below the threshold, it jumps straight to idle.
            if (BubbleAnimator.GetCurrentAnimatorStateInfo(0).IsName(BUBBLE_POP_TRIGGER_KEY))
            {
                BubbleAnimator.Play(BUBBLE_IDLE_STATE_NAME);
            }
        }
        
        // With the collider off, OnTriggerEnter2D no longer fires for this coin, so a large enough
        // fish never sees the cant-pop animation.
        _collider.enabled = !shouldSupressBubbles;
    }
    
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.layer == playerLayer)
        {
            // The fish's size is read from the contacting object's x scale, not from its collider.
            fishRadius = col.transform.localScale.x;
            if (fishRadius < _coinData.radius * scaleDiff)
            {
                OnCantEatCoin();
            }
        }
    }

    private void OnCantEatCoin()
    {
        BubbleAnimator.SetTrigger(BUBBLE_CANT_POP_TRIGGER_KEY);
    }
}
