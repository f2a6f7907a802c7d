/*
 * Announces a fast climb through the leaderboard. The first improvement records the starting rank
 * and starts RankupUpdate as a repeating task; if the net climb reaches the configured count
 * before the time window ends, the announcement shows. Either way a cooldown task then runs, and
 * no new climb is tracked until it finishes or ForceStopAnnouncment clears both flags.
 */
using UnityEngine;
using System;
using EatMe.Scripts.Util;
using BranoVex.Util.TaskManager;

public class RankupAnnouncmentController : AnnouncmentController
{ 
  [System.Serializable]
  public struct RankupAnnouncment
  {
    public float time;
    public int count;
    public float cooldown;
  }
  
  private float rankupTimer = 0;
  private bool rankupProcessing = false;
  private bool rankupCoolingdown = false;

  private int rankupStartRank = 0;
  private int rankupCurrentRank = 0;

  private RankupAnnouncment rankupAnnouncment
  { get { return MonoSingleton<AnnouncmentService>.Instance.rankupAnnouncment; } }

  public override AnnouncmentType announcementType { get { return AnnouncmentType.RANK_UP; } }

  protected override void Awake()
  {
    base.Awake();
    SetActive(false);
  }

  private bool RankupUpdate()
  {
    if (rankupProcessing)
    {
      rankupTimer += Time.deltaTime;
      // Measures net climb from the start rank, e.g. 8 to 5 is 3 and meets a count of 3; falling
      // back reduces it.
      if (rankupStartRank - rankupCurrentRank >= rankupAnnouncment.count)
      {
        CreateAnnouncment(AnnouncmentType.RANK_UP);
        rankupProcessing = false;
      }
      else 
        rankupProcessing = rankupTimer < rankupAnnouncment.time;
    }

    if (!rankupProcessing)
    {
      // The timer is reused for the cooldown, so it restarts at zero.
      rankupTimer = 0;
      rankupCoolingdown = true;
      MonoSingleton<UnityTaskManager>.Instance.AddRepetableTask(RankupCooldown);
    }

    return rankupProcessing;
  }

  private bool RankupCooldown()
  {
    if (rankupCoolingdown)
    {
      rankupTimer += Time.deltaTime;
      rankupCoolingdown = (rankupTimer < rankupAnnouncment.cooldown); 
    }
    return rankupCoolingdown;
  }

  public void OnLeaderboardPositionChanged(int prev, int curr)
  {
    // Stored on every call, so rank changes during the window count toward the climb.
    rankupCurrentRank = curr;
    if (rankupProcessing == false && rankupCoolingdown == false && curr < prev)
    {
      rankupStartRank = prev;
      rankupProcessing = true;
      rankupTimer = 0;
      MonoSingleton<UnityTaskManager>.Instance.AddRepetableTask(RankupUpdate);
    }
  }

  public override void ForceStopAnnouncment() 
  {
    base.ForceStopAnnouncment();
    rankupProcessing = false;
    rankupCoolingdown = false;
  }
}
