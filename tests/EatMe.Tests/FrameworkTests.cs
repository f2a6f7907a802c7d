/*
 * Drives the shared program's player loop frame by frame to check the framework the services rest
 * on. A private [EventListener] method declared on a base class must receive every frame's update
 * event. Delayed and repeating tasks on the UnityTaskManager singleton must fire on time, while a
 * cancelled task never fires. A controller's view must sit under its tagged parent, and a popup
 * must register with PopupManager while it is shown. All tests share one running program through
 * the Game collection, so whatever one test leaves registered or shown is still there for the
 * next.
 */
using BranoVex.EventDispatcher;
using BranoVex.EventDispatcher.Unity.UnityEventListeners;
using BranoVex.Util;
using BranoVex.Util.TaskManager;
using EatMe.Popup;
using EatMe.Scripts.Util;
using UnityEngine;
using Xunit;

namespace EatMe.Tests
{
	/// <summary>
	/// The framework the services rest on, driven by the engine's frames in the running program: global events,
	/// timed tasks, views loaded under their tagged parents and popups reporting to the PopupManager.
	/// </summary>
	[Collection(GameFixture.COLLECTION)]
	public class FrameworkTests
	{
		/// <summary>
		/// The shared running program, used here for RunUntil, which runs real-time frames until a
		/// condition holds or the time is up.
		/// </summary>
		readonly GameFixture game;

		public FrameworkTests(GameFixture game)
		{
			this.game = game;
		}

		/// <summary>
		/// Its listener method is private and declared on this base type, so registering a
		/// DerivedUpdateCounter checks that the dispatcher also finds listener methods declared on
		/// base classes.
		/// </summary>
		class UpdateCounter
		{
			public int Updates;

			[EventListener]
			void OnUpdate(UnityUpdateEvent evt)
			{
				Updates++;
			}
		}

		class DerivedUpdateCounter : UpdateCounter
		{
		}

		[Fact]
		public void EachFrameBroadcastsTheUpdateEventToPrivateInheritedListeners()
		{
			var counter = new DerivedUpdateCounter();
			// Registered on the global dispatcher and not removed in this test, so it goes on
			// counting updates after the test ends.
			GlobalEventDispatcher.GED.AddEventListener(counter);

			// Three frames must give exactly three calls: a listener that is found twice, or that
			// misses a frame, changes the count.
			PlayerLoop.Run(3);

			Assert.Equal(3, counter.Updates);
		}

		[Fact]
		public void TasksRunAfterTheirDelayRepeatUntilFalseAndCancelledOnesNever()
		{
			UnityTaskManager tasks = MonoSingleton<UnityTaskManager>.Instance;
			int single = 0, repeats = 0, cancelled = 0;
			// A single task with a delay of 100, a repeating task with a delay of 50, and a task
			// with a delay of 50 that is cancelled as soon as it is added.
			tasks.AddTask(() => single++, 100);
			// The task runs again while it returns true. The first two calls give repeats 1 and 2,
			// both below 3, so they return true. The third call gives 3, returns false and ends
			// the task, so repeats stays at 3.
			tasks.AddRepetableTask(() => ++repeats < 3, 50);
			tasks.AddTask(() => cancelled++, 50).Cancel();

			// One frame is too short for the 100 delay, so the single task must not have run yet.
			PlayerLoop.Run(1);
			Assert.Equal(0, single);
			// Waits up to three seconds of real time for both tasks to finish. The ten frames that
			// follow show that neither task runs again.
			Assert.True(game.RunUntil(() => single == 1 && repeats == 3, 3), "tasks did not run");
			PlayerLoop.Run(10);

			Assert.Equal(1, single);
			Assert.Equal(3, repeats);
			Assert.Equal(0, cancelled);
		}

		[Fact]
		public void ControllersLoadTheirViewUnderTheTaggedParentAndPopupsReportToThePopupManager()
		{
			Singleton<GameStartController>.Instance.SetActive(false);
			// The search includes inactive children (the true argument), because the controller
			// was just set inactive.
			GameStartView view = LoadViewHelper.GetDefaultParentViewGameObject().GetComponentInChildren<GameStartView>(true);
			Assert.NotNull(view);
			// The view's parent must carry the DefaultInterface tag that LoadViewHelper uses for
			// the default parent.
			Assert.Equal("DefaultInterface", view.transform.parent.tag);

			var popup = PopupController<GenericPopupController>.Instance;
			// While shown, the popup is PopupManager's active popup. Hiding this single popup
			// leaves none showing.
			popup.Show();
			Assert.True(MonoSingleton<PopupManager>.Instance.HasAnyPopupShowing);
			Assert.Same(popup, MonoSingleton<PopupManager>.Instance.activePopup);
			popup.Hide();
			Assert.False(MonoSingleton<PopupManager>.Instance.HasAnyPopupShowing);
		}
	}
}
