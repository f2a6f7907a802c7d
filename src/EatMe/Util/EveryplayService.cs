/*
 * Ties screen capture and sharing to the match flow. At startup it subscribes to game state
 * changes and to the match-over animation: entering TABLE calls StartRecord, LOBBY and match-over
 * call StopRecord, and OFFLINE calls PauseRecord. StartRecord leads to TakeThumbnail, which waits
 * for the end of the frame, copies the screen into a new texture, keeps it as lastScreenshot and
 * raises OnThumbnailTextureReadyEvent. ShareImage later hands that texture to the native share
 * sheet. Most recording and upload callbacks only log.
 */
using System;
using UnityEngine;
using Calleza.Enums;
using EatMe.Config;
using EatMe.GameOver;
using EatMe.GameState;
using BranoVex.Util;
using EatMe.Scripts.Util;
using BranoVex.Util.TaskManager;
using VoxelBusters.NativePlugins;
using Debug = UnityEngine.Debug;

namespace EatMe.Util
{
  public class EveryplayService : Singleton<EveryplayService>
  {
    private const int LOW_MEMORY_DEVICE = 768;
    private const float DEFAULT_CANVAS_HEIGHT = 768f;
    private const float DEFAULT_FACECAM_POS_Y = 150f;

    /// <summary>
    /// When set, the next OnReadyForRecording call starts recording and clears the flag.
    /// </summary>
    private bool startRecordImmediate = false;

    /// <summary>
    /// The single retained capture; each new capture destroys the previous texture.
    /// </summary>
    private Texture2D lastScreenshot = null;

    private const string SHARE_CONTENT = "Come play and eat me! https://share.example/app";

    public event Action<Texture2D> OnThumbnailTextureReadyEvent;

    /// <summary>
    /// Scales the 150-pixel offset from the 768-pixel reference height, so a 1536-pixel screen
    /// gives 300.
    /// </summary>
    private int FaceCamPosY { get { return Mathf.FloorToInt(DEFAULT_FACECAM_POS_Y * (Screen.height / DEFAULT_CANVAS_HEIGHT)); } }

    public bool HasVideoRecorded { get; private set; }
    public bool FaceCamPermissionGranted { get; private set; }
    public bool IsSupported { get { return false; } }

    protected override void OnInitialized()
    {
      Debug.Log("EveryplayService OnInitialized");
      Singleton<GameStateService>.Instance.OnGameStateUpdated += OnGameStateUpdated;
      Singleton<GameOverController>.Instance.OnMatchOverAnimationCompletedEvent += OnMatchOverAnimationCompleted;
    }

    private void OnFaceCamSessionStarted()
    {
    }

    private void OnFaceCamRecordingPermission(bool permission)
    {
      FaceCamPermissionGranted = permission;
      Debug.LogFormat("Everyplay OnFaceCamRecordingPermission:{0}", permission);
      // Reapplies the configured face cam setting once the permission answer is known.
      FaceCamEnable(MonoSingleton<ConfigService>.Instance.GetConfigBool(ConfigNames.EVERYPLAY_FACE_CAM_ENABLE));
    }

    private void OnReadyForRecording(bool isReady)
    {
      Debug.LogFormat("Everyplay OnReadyForRecording:{0} | IsSupport:{1}", isReady, IsSupported);
      if (startRecordImmediate)
      {
        StartRecord();
        startRecordImmediate = false;
      }
    }

    private void OnRecordingStarted()
    {
      TakeThumbnail();
    }

    private void OnRecordingStopped()
    {
    }

    private void OnUploadVidioStarted(int videoId)
    {
      Debug.LogFormat("Everyplay OnUploadVidioStarted:{0}", videoId);
    }

    private void OnUploadVideoProgress(int videoId, float progress)
    {
      Debug.LogFormat("Everyplay OnUploadVideoProgress:{0} progess:{1}", videoId, progress);
    }

    private void OnUploadVideoCompleted(int videoId)
    {
      Debug.LogFormat("Everyplay OnUploadVideoCompleted:{0}", videoId);
    }

    private void OnThumbnailTextureReady(Texture2D tex, bool portrait)
    {
      // Destroys the old texture before replacing the reference, so only one full-screen capture
      // stays in memory.
      if (lastScreenshot != null) { UnityEngine.Object.DestroyObject(lastScreenshot) ; }
      lastScreenshot = tex;
      if (OnThumbnailTextureReadyEvent != null) { OnThumbnailTextureReadyEvent(tex); }
    }

    private void OnGameStateUpdated(Calleza.Enums.GameState state)
    {
      switch (state)
      {
        case Calleza.Enums.GameState.OFFLINE:
          PauseRecord();
          break;
        case Calleza.Enums.GameState.LOBBY:
          StopRecord();
          break;
        case Calleza.Enums.GameState.TABLE:
          StartRecord();
          break;
        default:
          break;
      }
    }

    private void OnMatchOverAnimationCompleted()
    {
     StopRecord();
    }

    public void StartRecord()
    {
      OnRecordingStarted();
    }

    public void PauseRecord()
    {
    }

    public void StopRecord()
    {
      OnRecordingStopped();
    }

    public void WatchReplay()
    {
    }

    public void ShareImage(bool hasDefaultMessage = false)
    {
      // Does nothing until at least one capture has been taken.
      if (lastScreenshot != null)
      {
        SocialShareSheet sheet = new SocialShareSheet();
        sheet.AttachImage(lastScreenshot);

        // Anchors the native popover at the last touch before the sheet opens.
        NPBinding.UI.SetPopoverPointAtLastTouchPosition();
        // The completion handler only logs the share result.
        VoxelBusters.NativePlugins.Sharing.SharingCompletion shareImageCompletion = (result) => 
        { 
          Debug.LogFormat("Share Image Result: {0}", result);
        };

        NPBinding.Sharing.ShowView(sheet, shareImageCompletion);
      }
    }
    
    public void ShareVideo()
    {
    }

    public void ShowEveryplay()
    {
    }

    public void FaceCamEnable(bool enable)
    {
    }

    public void FaceCamToggle()
    {
    }

    public void TakeThumbnail()
    {
      // ReadPixels must run after rendering finishes, so the capture is deferred to the end of the
      // frame.
      MonoSingleton<UnityTaskManager>.Instance.StartWaitForEndOfFrame(TakeScreenshot);
    }

    private void TakeScreenshot()
    {
      // RGB24 without mipmaps, sized to the full screen; the portrait flag passed on is always
      // false.
      Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
      tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
      // Apply uploads the read pixels so the texture can be displayed or shared.
      tex.Apply();
      OnThumbnailTextureReady(tex, false);
    }
  }
}
