// Stand-in for the Unity engine: the player loop, run by the host (the Player program or a test) frame by frame.
// A frame: Time advances by DeltaTime; FixedUpdate for each fixed step due; Start for new scripts; Update;
// coroutines resume; scene loads progress; LateUpdate; end-of-frame coroutines; Destroy calls are carried out.
using System;
using System.Diagnostics;
using System.Threading;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		static bool s_Stopped;
		static bool s_QuitRequested;
		static bool s_InFrame;
		static bool s_EndOfFramePhase;
		static float s_FixedAccumulator;
		static Stopwatch s_Clock;
		static double s_NextFrameAt;

		#region Host settings

		// Simulated seconds per frame (Time.unscaledDeltaTime); Time.deltaTime is this times Time.timeScale.
		public static float DeltaTime { get; set; } = 1f / 30f;

		// When true, RunFrame waits so that frames follow the wall clock (for a live run against real sockets).
		public static bool RealTime { get; set; }

		public static bool IsStopped
		{
			get { return s_Stopped; }
		}

		#endregion

		#region Running

		internal static bool BeforeEndOfFrame
		{
			get { return s_InFrame && !s_EndOfFramePhase; }
		}

		public static void RunFrame()
		{
			if (RealTime)
				WaitForFrameTime();
			s_InFrame = true;
			s_EndOfFramePhase = false;
			try
			{
				float step = DeltaTime;
				Time.frameCount++;
				Time.unscaledDeltaTime = step;
				Time.unscaledTime += step;
				Time.realtimeSinceStartup += step;
				Time.s_DeltaTime = step * Time.timeScale;
				Time.time += Time.s_DeltaTime;

				s_FixedAccumulator += Time.s_DeltaTime;
				for (int i = 0; i < 8 && Time.fixedDeltaTime > 0f && s_FixedAccumulator >= Time.fixedDeltaTime; i++)
				{
					s_FixedAccumulator -= Time.fixedDeltaTime;
					Time.fixedTime += Time.fixedDeltaTime;
					Time.s_InFixedUpdate = true;
					try
					{
						SceneGraph.RunStarts();
						SceneGraph.SendToScripts("FixedUpdate");
					}
					finally
					{
						Time.s_InFixedUpdate = false;
					}
				}
				if (s_FixedAccumulator > Time.fixedDeltaTime)
					s_FixedAccumulator = 0f;

				SceneGraph.RunStarts();
				SceneGraph.SendToScripts("Update");
				Coroutines.Run(Time.frameCount);
				SceneManagement.SceneManager.Progress();
				SceneGraph.SendToScripts("LateUpdate");
				s_EndOfFramePhase = true;
				Coroutines.RunEndOfFrame(Time.frameCount);
				SceneGraph.ProcessDestroys();
				SceneGraph.Compact();
			}
			finally
			{
				s_InFrame = false;
				s_EndOfFramePhase = false;
			}
			if (s_QuitRequested)
				Quit();
		}

		static void WaitForFrameTime()
		{
			if (s_Clock == null)
			{
				s_Clock = Stopwatch.StartNew();
				s_NextFrameAt = 0;
			}
			double now = s_Clock.Elapsed.TotalSeconds;
			if (s_NextFrameAt > now)
				Thread.Sleep(TimeSpan.FromSeconds(s_NextFrameAt - now));
			s_NextFrameAt = Math.Max(s_NextFrameAt, now) + DeltaTime;
		}

		// Runs up to that many frames (fewer if the loop is stopped); returns the number run.
		public static int Run(int frames)
		{
			int run = 0;
			while (run < frames && !s_Stopped)
			{
				RunFrame();
				run++;
			}
			return run;
		}

		// Runs frames until the condition holds (checked before each frame) or maxFrames have run; true if it held.
		public static bool RunUntil(Func<bool> condition, int maxFrames)
		{
			for (int i = 0; i < maxFrames && !s_Stopped; i++)
			{
				if (condition())
					return true;
				RunFrame();
			}
			return condition();
		}

		// Stops Run/RunUntil (IsStopped becomes true) without sending anything.
		public static void Stop()
		{
			s_Stopped = true;
		}

		#endregion

		#region Application events

		// The application quits: OnApplicationQuit to every script on an active object, PlayerPrefs saved, loop stopped.
		public static void Quit()
		{
			s_QuitRequested = false;
			if (s_Stopped)
				return;
			SceneGraph.SendToLiveScripts("OnApplicationQuit", null);
			PlayerPrefs.Save();
			s_Stopped = true;
		}

		// Application.Quit(): carried out at the end of the current frame (at once between frames).
		internal static void RequestQuit()
		{
			if (s_InFrame)
				s_QuitRequested = true;
			else
				Quit();
		}

		public static void Pause(bool paused)
		{
			SceneGraph.SendToLiveScripts("OnApplicationPause", paused);
		}

		public static void Focus(bool focused)
		{
			SceneGraph.SendToLiveScripts("OnApplicationFocus", focused);
		}

		#endregion

		// A fresh start for tests: the scene is torn down (OnDisable/OnDestroy sent), coroutines, pending Destroy
		// calls, Resources' loaded assets, scene set-ups and log listeners are forgotten, Time is back at zero.
		// PlayerPrefs stay.
		public static void Reset()
		{
			SceneGraph.Clear();
			Coroutines.Clear();
			Resources.Clear();
			SceneManagement.SceneManager.Clear();
			Application.ClearListeners();
			Time.Reset();
			s_Stopped = false;
			s_QuitRequested = false;
			s_FixedAccumulator = 0f;
			s_Clock = null;
		}
	}
}
