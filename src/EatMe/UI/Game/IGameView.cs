/*
 * View contract for the in-match screen. Callers push score, coins, timer, evolution progress,
 * skill button states, leaderboard packets and signal strength into it. It raises split, poop and
 * thumbnail events and asks back through Func<bool> events whether split and poop are currently
 * allowed.
 */
using System;
using BranoVex.Util;
using UnityEngine;
using Calleza.Packets;
using EatMe.FishCollection;
using Calleza.Enums;
using EatMe.Character;

namespace EatMe.UI.Game
{
    public interface IGameView : IView
    {
        void UpdateScore(int score, bool isFirstGame);

        void UpdateCoins(int coin);

        void UpdateTimer(int time);

        void UpdateEvolutionProgressBar(int foodCount);
        void ResetEvolutionProgressBar();

        void ResetScore();

        void ShowCoinFlyingAnimation(int coins, Vector3 startPosition);

        event Action OnClickSplitEvent;
        event Action OnClickPoopEvent;

        bool IsSkillTimerRunning
        {
            get;
        }

        bool IsCoolingDown
        {
            get;
        }

        /// <summary>
        /// When a Func&lt;bool&gt; event holds several handlers, invoking it returns only the last
        /// handler's result, so the earlier answers are lost.
        /// </summary>
        event Func<bool> CanSplit;
        event Func<bool> CanPoop;
        event Action OnRequestTakeThumbnailEvent;

        void UpdateEvolutionnTooltip();
        void UpdateControlUIType(bool isLeftHand);
        void UpdateEvolutionBarFishSetData(FishSet fishSet);
        void SetActive(bool flag);
        void PlayTimerAnimation();
        void UpdateSkillButton(FishType fishType);
        void StatusSkillButton(bool _enabled, float cooldown = 0.0f, float delay = 0.0f);
        void SetToggleSkillStatus(bool _enabled);
        void SetActiveSkillStatus(bool _enabled);
        void SetEffectTimeSkillStatus(bool _enabled, float effectTimeInSec = 0.0f);
        void PlaySolarFlareAnimation(float totalDuration);
        void UpdateGameLeaderboard(SM_WORLD_LEADERBOARD packet);
        void UpdateConnectionSingal(int strength);
		AnnouncmentController[] GetAnnouncmentControllers();
    }
}
