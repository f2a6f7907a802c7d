/*
 * Client view of one fish bowl slot that wraps a server slot packet and derives timer and state
 * properties from it. UpdateSlotData replaces the whole record, while DecrementUnlockTimeLeft
 * counts the unlock timer down locally between packets; both notify listeners through the two
 * events.
 */
using System;
using UnityEngine;
using Calleza.Enums;
using Calleza.Packets;

using EatMe.Config;
using EatMe.Scripts.Util;

namespace EatMe.FishBowl
{
  public class FishBowl
  {
    public const string FISH_BOWL_NAME_FORMAT = "FishBowlRarity_{0}";
    
    private SM_FISHBOWL_SLOT slotData;

    public bool IsInited = false;
    public bool IsNewFishBowl = false;

    public event Action OnUpdated;
    public event Action<int> OnTimeLeftSecUpdate;

    public FishBowl(sbyte slotId)
    {
      slotData = new SM_FISHBOWL_SLOT() { slotId = slotId, state = FishBowlSlotState.EMPTY };
    }

    public sbyte SlotId { get { return slotData.slotId; } }
    
    public FishBowlSlotState State { get { return slotData.state; } }
    
    public FishBowlTemplate Template { get { return slotData.item; } }
    
    public bool IsWatchVideoSpeedupAvailable { get { return slotData.maySpeedUpByVideo; } }

    private int TimeLeftUntilUnlockMins { get { return TimeLeftUntilUnlockInSec / 60; } }

    /// <summary>
    /// Minutes use integer division, so 179 seconds left counts as 2 minutes.
    /// </summary>
    public bool IsFreeToOpen { get { return State == FishBowlSlotState.UNLOCKING && 
      (TimeLeftUntilUnlockMins <= MonoSingleton<ConfigService>.Instance.GetConfigInt(ConfigNames.BOWL_FREE_UNLOCK_TIME_MINS)); } }

    public bool Unlocked { get { return slotData.state == FishBowlSlotState.UNLOCKING && slotData.stateChangeTimeLeftSec <= 0; } }

    public bool CanUnlockedByVideo { get { return slotData.mayOpenByVideo; } }

    public int TotalUnlockTimeInSec { get { return slotData.item.totalUnlockTimeSec; } }
    public int TotalUnlockTimeInMin { get { return Mathf.FloorToInt(slotData.item.totalUnlockTimeSec / 60); } }
    public int TimeLeftUntilUnlockInSec { get { return slotData.stateChangeTimeLeftSec; } }
    public int TimeLeftUntilUnlockInMin { get { return Mathf.FloorToInt(slotData.stateChangeTimeLeftSec / 60); } }

    internal void UpdateSlotData(SM_FISHBOWL_SLOT slotData)
    {
      // Reads the old state before it is overwritten; true only when a later update turns an EMPTY
      // slot LOCKED, never on the first packet.
      IsNewFishBowl = IsInited && slotData.state == FishBowlSlotState.LOCKED && this.slotData.state == FishBowlSlotState.EMPTY;

      this.slotData = slotData;
      if (OnUpdated != null) { OnUpdated(); }
      // Set after OnUpdated runs, so handlers of the first packet still see IsInited false.
      IsInited = true;
    }

    internal void DecrementUnlockTimeLeft()
    {
      // Reaching exactly 0 fires OnUpdated when it has listeners; otherwise OnTimeLeftSecUpdate
      // gets the new value, zero and negatives included.
      if (--slotData.stateChangeTimeLeftSec == 0 && OnUpdated != null) { OnUpdated(); }
      else if (OnTimeLeftSecUpdate != null) { OnTimeLeftSecUpdate(TimeLeftUntilUnlockInSec); }
    }
  }
}
