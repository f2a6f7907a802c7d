/*
 * Serializable data for one activity notice: type, class, canvas group, shown flag, count and time
 * limit.
 */
using System;
using UnityEngine;
using BranoVex.Util;
using EatMe.Scripts.Util;

[System.Serializable]
public class ActivityNotice
{
  public ActivityNoticeType type;
  public ActivityNoticeClass noticeClass;
  public CanvasGroup group;
  public bool isShown;
  public int count;
  public float timeLimit;
}
