/*
 * Holds the server's periodic tasks and its quests, and drives their claims. OnInitialized creates
 * the period map, registers the packet listeners and routes quest-popup claims here. An
 * SM_DAILY_TASK_INFO with a period replaces that period's mission and raises OnDailyTaskUpdated;
 * one with period NONE adds or updates a quest and raises OnQuestStatesUpdated. A claim is only
 * sent, and state changes when a successful SM_DAILY_TASK_REWARD comes back. The query methods
 * read the quest dictionary for the lobby button and tutorials.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Util;
using Calleza.Enums;
using Calleza.Packets;
using EatMe.Config;
using EatMe.Scripts.Util;
using EatMe.Tutorial;
using SmartLocalization;

namespace EatMe.Mission
{
	/// <summary>
	/// Daily and weekly tasks and the quests (tasks with no period) the server sends as SM_DAILY_TASK_INFO,
	/// their claims (CM_CLAIM_DAILY_TASK_REWARD answered by SM_DAILY_TASK_REWARD) and the quest popups.
	/// </summary>
	public class MissionService : Singleton<MissionService>
	{
		public event Action OnQuestStatesUpdated;
		public event Action OnDailyTaskUpdated;

		/// <summary>
		/// The current daily and weekly task, by period.
		/// </summary>
		public Dictionary<DailyTaskPeriod, Mission> MissionPeriod { get; private set; }

		// Quests by task id, in the order the server sent them.
		private readonly Dictionary<int, Mission> quests = new Dictionary<int, Mission>();

		protected override void OnInitialized()
		{
			// Created before the listeners are registered, since a task packet with a period
			// writes into it.
			MissionPeriod = new Dictionary<DailyTaskPeriod, Mission>();
			Server.INSTANCE.RegisterPacketListeners(this);
			// Quests have no period, so every claim from the quest popup goes out with NONE.
			PopupController<QuestPopupController>.Instance.OnRequestClaimQuest += taskId => ClaimDailyTaskReward(taskId, DailyTaskPeriod.NONE);
		}

		#region Packets

		[PacketListener]
		private void OnReceivedDailyTaskInfo(SM_DAILY_TASK_INFO taskInfo)
		{
			// Three texts come from this key: a type FOO gives DailyTask_FOO,
			// DailyTask_FOO_Description with maxProgress put in for {0}, and
			// DailyTask_FOO_Tooltip.
			string key = "DailyTask_" + taskInfo.type;
			bool isQuest = taskInfo.period == DailyTaskPeriod.NONE;
			Mission known = isQuest ? GetQuest(taskInfo.taskId) : null;
			// The last argument is true only for a quest whose id is not stored yet; periodic
			// tasks and repeats of a known quest pass false.
			var mission = new Mission(taskInfo, LanguageManager.Instance.GetTextValue(key),
				string.Format(LanguageManager.Instance.GetTextValue(key + "_Description"), taskInfo.maxProgress),
				LanguageManager.Instance.GetTextValue(key + "_Tooltip"), isQuest && known == null);

			if(!isQuest)
			{
				MissionPeriod[taskInfo.period] = mission;
				if(OnDailyTaskUpdated != null)
				{
					OnDailyTaskUpdated();
				}
				return;
			}

			if(known != null)
			{
				// The stored quest is updated in place, so the dictionary entry and any reference
				// to it stay the same object.
				known.UpdateMission(mission);
				mission = known;
			}
			else
			{
				quests[mission.TaskId] = mission;
			}
			QuestStatesUpdated();
		}

		[PacketListener]
		private void OnReceivedDailyTaskReward(SM_DAILY_TASK_REWARD reward)
		{
			// A refused claim only logs: no mission is marked and no event fires.
			if(reward.result != DailyTaskClaimResult.SUCCESS)
			{
				BranoVex.Util.Debug.LogWarning("[MissionService] Claim of task " + reward.taskId + " refused: " + reward.result);
				return;
			}

			Mission mission;
			if(reward.period == DailyTaskPeriod.NONE)
			{
				mission = GetQuest(reward.taskId);
			}
			else
			{
				MissionPeriod.TryGetValue(reward.period, out mission);
			}
			// A mission that is not found, by id for quests or by period for tasks, shows no
			// popup, but the update event below still fires.
			if(mission != null && !mission.IsShownQuestComplete)
			{
				// The claimed mission and its reward are announced once.
				mission.MarkComplete();
				mission.MarkShownQuestCompletePopup();
				PopupController<QuestCompletePopupController>.Instance.ShowPopup(mission);
			}

			if(reward.period == DailyTaskPeriod.NONE)
			{
				QuestStatesUpdated();
			}
			else if(OnDailyTaskUpdated != null)
			{
				OnDailyTaskUpdated();
			}
		}

		#endregion

		public void ClaimDailyTaskReward(int taskId, DailyTaskPeriod period)
		{
			// Nothing changes locally here; the result arrives as SM_DAILY_TASK_REWARD.
			Server.INSTANCE.SendPacket(new CM_CLAIM_DAILY_TASK_REWARD { taskId = taskId, period = period });
		}

		/// <summary>
		/// Shows the quest popup; the quests it shows are no longer new.
		/// </summary>
		public void ShowQuestPopup()
		{
			PopupController<QuestPopupController>.Instance.Show();
			// No event is raised for this, so OnQuestStatesUpdated listeners see the change only
			// on the next quest update.
			foreach(Mission quest in quests.Values)
			{
				quest.UnmarkNew();
			}
		}

		#region Quest state

		public Mission[] GetQuestMisions()
		{
			return quests.Values.ToArray();
		}

		public int GetQuestsCount()
		{
			return quests.Count;
		}

		public bool HasNewQuests()
		{
			return quests.Values.Any(q => q.IsNew);
		}

		public bool HasQuestsToClaim()
		{
			return quests.Values.Any(q => q.Completed);
		}

		public bool HasTutorialQuest()
		{
			return quests.Values.Any(q => q.IsTutorialQuest);
		}

		public bool HasBuySkinQuest()
		{
			return GetTutorialQuest(TutorialQuestType.BUY_SKIN, false) != null;
		}

		/// <summary>
		/// The lobby points at the quest button until the quest intro has been seen, while a Proving Grounds quest is open.
		/// </summary>
		public bool IsLobbyQuestTutorialNeeded()
		{
			return GetTutorialQuest(TutorialQuestType.PROVING_GROUNDS_I, false) != null
				&& !MonoSingleton<ConfigService>.Instance.GetConfigBool(ConfigNames.TUTORIAL_QUEST_INTRO_TOOLTIP);
		}

		public Mission GetTutorialQuest(TutorialQuestType type, bool includeClaimed)
		{
			// The first match in the dictionary's order; with includeClaimed false, claimed quests
			// are skipped.
			return quests.Values.FirstOrDefault(q => (includeClaimed || !q.HasClaimed) && IsOfType(q, type));
		}

		private static bool IsOfType(Mission quest, TutorialQuestType type)
		{
			switch(type)
			{
				case TutorialQuestType.PROVING_GROUNDS_I:
					return quest.IsProvingGrounds1;
				case TutorialQuestType.PROVING_GROUNDS_II:
					return quest.IsProvingGrounds2;
				case TutorialQuestType.COMPLETE_EVO:
					return quest.IsCompleteEvoTutorialQuest;
				// Every other type, BUY_SKIN included, matches on IsBuySkinQuest.
				default:
					return quest.IsBuySkinQuest;
			}
		}

		private Mission GetQuest(int taskId)
		{
			Mission quest;
			return quests.TryGetValue(taskId, out quest) ? quest : null;
		}

		private void QuestStatesUpdated()
		{
			if(OnQuestStatesUpdated != null)
			{
				OnQuestStatesUpdated();
			}
		}

		#endregion
	}
}
