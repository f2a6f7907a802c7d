/*
 * Shows escalating kill announcements when fish are eaten in quick succession. AddFishCount counts
 * each kill and, if idle, starts KillTimerUpdate as a repeating task at the first tier of the list
 * held by AnnouncmentService. Each tier needs fishCount kills within its time; meeting it shows
 * that tier's sprite and moves to the next tier with count and timer reset, while running out of
 * time ends the streak. Activation slides the two bone heads in with iTween, and the back
 * animation slides them out.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BranoVex.Util;
using BranoVex.Util.TaskManager;
using EatMe.Scripts.Util;

public class KillAnnouncmentController : AnnouncmentController 
{
  /// <summary>
  /// One tier: the announcement type, the kills needed, and the seconds allowed for them.
  /// </summary>
  [System.Serializable]
  public struct KillAnnouncment
  {
    public KillType type;
    public int fishCount;
    public float time;
  } 
  /// <summary>
  /// Values index TextImages, so sprite order must follow this enum.
  /// </summary>
  public enum KillType
  {
    NOM_NOM,
    DOUBLE_KILL,
    PENTA_KILL,
    UNSTOPPABLE,
    GOD_LIKE,
    SCHOOL_KILLA,
  }

  public Image KillImage;
  public Sprite[] TextImages;

  public Animator boneHeadLeft;
  public Animator boneHeadRight;
  public Animator misc;

  public Vector3 boneHeadLeftDefaultPos;
  public Vector3 boneHeadRightDefaultPos;

  private CanvasGroup[] groups;

  private int killCount = 0;

  private float killCountTimer = 0f;
  private bool killCountProcessing = false;
  private int killAnnouncmentIdx = 0;

  private KillAnnouncment currentKillAnnouncment;

  private List<KillAnnouncment> killAnnouncments { get { return MonoSingleton<AnnouncmentService>.Instance.killAnnouncments; } }

  protected override float duration { get { return 2f; } }
  public override AnnouncmentType announcementType { get { return AnnouncmentType.KILL_COUNT; } }

  public override void SetAnnouncmentValue(object value)
  {
    // The value must be a boxed KillType; any other type makes the cast throw.
    SetKillAnnouncment((KillType)value);
  }

  protected void SetKillAnnouncment(KillType type)
  {
    BranoVex.Util.Debug.Log("SetKillAnnouncment : " + type);
    KillImage.sprite = TextImages[(int)type];
    KillImage.SetNativeSize();  
  }

  protected override void Awake() 
  {
    base.Awake();
    
    iTween.Init(boneHeadLeft.gameObject);
    iTween.Init(boneHeadRight.gameObject);
    // Collected once so OnDisactive can hide every child group by zeroing its alpha.
    groups = GetComponentsInChildren<CanvasGroup>();

    SetActive(false);
  }

  protected override void OnDisactive()
  {
    base.OnDisactive();
    foreach (CanvasGroup group in groups)
      group.alpha = 0;
    misc.enabled = false;
    boneHeadLeft.enabled = false;
    boneHeadRight.enabled = false;
    boneHeadLeft.transform.localPosition = Vector3.zero;
    boneHeadRight.transform.localPosition = Vector3.zero;
  }

  protected override void OnActive()
  {
    base.OnActive();
    boneHeadLeft.transform.localPosition = Vector3.zero;
    boneHeadRight.transform.localPosition = Vector3.zero;
    PlayBoneHeadAnimation(boneHeadLeft, boneHeadLeftDefaultPos, false);
    PlayBoneHeadAnimation(boneHeadRight, boneHeadRightDefaultPos, false);
  }

  protected override void OnStartBackAnimation() 
  {
    PlayBoneHeadAnimation(boneHeadLeft, Vector3.zero, true);
    PlayBoneHeadAnimation(boneHeadRight, Vector3.zero, true);
  }

  private void PlayBoneHeadAnimation(Animator bone, Vector3 pos, bool back)
  {
    bone.enabled = true;
    if (back)
    {
      // Restarts the clip on layer 0 from its beginning; easeInBack pulls back before leaving and
      // easeOutBack overshoots on arrival, both over 0.75 seconds.
      bone.Play("back", 0, 0); 
      AddTween(iTween.MoveTo(bone.gameObject, iTween.Hash("position", pos, "islocal", true, "time", 0.75f, "easetype", iTween.EaseType.easeInBack)));
    }
    else
    {
      bone.Play("start", 0, 0);
      AddTween(iTween.MoveTo(bone.gameObject, iTween.Hash("position", pos, "islocal", true, "time", 0.75f, "easetype", iTween.EaseType.easeOutBack)));
    }
  }

  private bool KillTimerUpdate()
  {
    if (killCountProcessing)
    {
      killCountTimer += Time.deltaTime;

      // Example with tiers needing one kill each: the first fish shows the first tier on the next
      // frame and moves to the second with count and timer at 0; another fish within that tier's
      // time shows it, otherwise the streak ends and the index returns to 0.
      if (killCount >= currentKillAnnouncment.fishCount)
      {
        CreateAnnouncment(currentKillAnnouncment.type);
        NextKillAnnouncment();
      }

      killCountProcessing = killCountTimer < currentKillAnnouncment.time;

      if (!killCountProcessing)
      {
        killAnnouncmentIdx = 0;
      }
    }

    return killCountProcessing;
  }

  private void NextKillAnnouncment()
  {
    // The clamp holds the index on the last tier, so a long streak keeps repeating the top
    // announcement.
    killAnnouncmentIdx = Mathf.Clamp(killAnnouncmentIdx + 1, 0, killAnnouncments.Count - 1);
    currentKillAnnouncment = killAnnouncments[killAnnouncmentIdx];
    killCountTimer = 0;
    killCount = 0;
  }

  public void AddFishCount()
  {
    ++killCount;
    if (!killCountProcessing)
    {
      killAnnouncmentIdx = 0;
      killCountTimer = 0f;
      currentKillAnnouncment = killAnnouncments[killAnnouncmentIdx];
      killCountProcessing = true;
      MonoSingleton<UnityTaskManager>.Instance.AddRepetableTask(KillTimerUpdate);
    }
  }

  public override void ForceStopAnnouncment() 
  {
    base.ForceStopAnnouncment();
    killCountProcessing = false;
  }
}
