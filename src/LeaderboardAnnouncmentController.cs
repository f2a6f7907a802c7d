/*
 * Announces when the player climbs to tenth place or better, showing a number sprite and, for the
 * top positions covered by the cups list, a cup.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;
using EatMe.Scripts.Util;
using BranoVex.Util.TaskManager;

public class LeaderboardAnnouncmentController : AnnouncmentController
{
  public Image positionText;
  public Image positionText2;
  public Image cup;
  public List<Sprite> numbers;
  public List<Sprite> cups;

  public override AnnouncmentType announcementType { get { return AnnouncmentType.LEADERBOARD; } }

  protected override void Awake()
  {
    base.Awake();
    SetActive(false);
  }

  public override void SetAnnouncmentValue(object value)
  {
    SetPositionImage((int)value);
    SetCupImage((int)value);
  }

  private void SetPositionImage(int position)
  { 
    // Positions below 10 index numbers directly; 10 reuses numbers[1] and enables positionText2
    // beside it.
    positionText.sprite = numbers[position < 10 ? position : 1];
    positionText2.enabled = position == 10;
  }

  private void SetCupImage(int position)
  {
    cup.sprite = GetCupImage(position);
    cup.enabled = position <= cups.Count;
  }

  private Sprite GetCupImage(int position)
  { 
    if (position <= cups.Count)
    {
      // Positions are 1-based, so position 1 maps to cups[0].
      return cups[position - 1];
    }
    return null;
  }

  public void LeaderboardUpdate(int prev, int curr)
  {
    // Lower numbers are better ranks, so this fires only on an improvement.
    if (curr < prev && curr <= 10)
    {
      CreateAnnouncment(curr);
    }
  }  
}
