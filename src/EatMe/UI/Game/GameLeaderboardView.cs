/*
 * Displays the in-game leaderboard as a list of top-player rows plus one separate row for the
 * local player. Awake finds all rows and pulls out the one tagged for the player.
 * RefreshLeaderboard then fills the other rows from a leaderboard packet, skipping the player's
 * own position, and fills the player's row only while they have points. When the player's rank
 * improves, a coroutine raises and lowers a target scale that Update eases the player's row
 * toward.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Calleza.Enums;
using Calleza.Packets;
using EatMe.Achievement;
using EatMe.GameData;
using EatMe.Scripts.GameData;
using EatMe.Scripts.Util;
using EatMe.Util;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.UI.Game
{
    public class GameLeaderboardView : BasicView
    {
        [SerializeField]
        public GameObject LeaderboardHeader;

        /// <summary>
        /// int.MaxValue means no position has been recorded yet. While it holds, the first refresh
        /// reports no position change.
        /// </summary>
        private int previousPosition = int.MaxValue;
        private List<ControllerLeaderboardRecord> records;
        private ControllerLeaderboardRecord myRecord;

        /// <summary>
        /// These fields are shared by the rank-up coroutine, which sets targetScale and lerp, and
        /// Update, which moves the row's scale toward targetScale.
        /// </summary>
        private bool lerp = false;
        private float targetScale = 1.0f;
        private const float lerpSpeed = 2.0f;
        private Vector3 updatedScale;

        private VerticalLayoutGroup layoutGroup;

        private Color32 MyRecordDefaultColor;

        private static readonly Color32 FirstPosition = new Color(0.972549f, 0.7411765f, 0.42352942f, 1.0f);
        private static readonly Color32 SecondPosition = new Color(0.69411767f, 0.73333335f, 0.78431374f, 1.0f);
        private static readonly Color32 ThirdPosition = new Color(0.68235296f, 0.34901962f, 0.22745098f, 1.0f);



        protected void Awake()
        {
            // Must run before ClearLeaderboard and before the row's background color is read,
            // because both use records and myRecord.
            SetupLeaderboardPositions();
            layoutGroup = GetComponentInChildren<VerticalLayoutGroup>();
            ClearLeaderboard();
            MyRecordDefaultColor = myRecord.Background.color;
        }

        public void Enable()
        {
            ClearLeaderboard();
            ShowLeaderboard(true);
        }

        private void Update()
        {
            // Only the x scale is compared and interpolated. The same value is used for x and y,
            // and z is kept.
            var delta = Math.Abs(myRecord.transform.localScale.x - targetScale);
            if (lerp && delta > 0.01f)
            {
                // Each frame moves the scale a fraction lerpSpeed * deltaTime of the remaining
                // distance, so it slows as it nears the target.
                float s = Mathf.Lerp(myRecord.transform.localScale.x, targetScale, lerpSpeed * Time.deltaTime);
                updatedScale = new Vector3(s, s, myRecord.transform.localScale.z);
                UpdateScale(updatedScale);
            }
            else
            {
                // Outside an animation, or once within 0.01 of the target, the scale is reset to
                // one.
                UpdateScale(Vector3.one);
            }
        }

        private void UpdateScale(Vector3 scale)
        {
            myRecord.transform.localScale = scale;
        }

        public void ClearLeaderboard()
        {
            records.ForEach(record => { record.Clear(); });
            myRecord.Clear();
            // The header is moved back to the top, and the layout group is switched off and on so
            // it lays out the rows again.
            LeaderboardHeader.transform.SetAsFirstSibling();
            layoutGroup.enabled = false;
            layoutGroup.enabled = true;
        }

        public void RefreshLeaderboard(SM_WORLD_LEADERBOARD packet)
        {
            int currentPlayerPos = packet.currentPlayerPosition;
            short currentPlayerPoint = packet.currentPlayerPoints;

            if(currentPlayerPoint <= 0)
            {
                myRecord.Clear();
            }

            // i walks the display rows and j walks the packet entries. j skips the player's own
            // 1-based position so they do not appear twice. For example, with the player at
            // position 2, rows 0, 1 and 2 show positions 1, 3 and 4. The loop stops once every row
            // is filled.
            for(int i = 0, j =0; i < records.Count; j++)
            {
                if(j + 1 == currentPlayerPos)
                {
                    continue;
                }

                if (j < packet.topPlayers.Length)
                {
                    records[i].SetName(GetDisplayName(packet.topPlayers[j]));
                    records[i].SetPosition(j + 1);
                    records[i].SetKills(packet.topPlayers[j].points);
                    records[i].SetStatus(true);
                }
                else
                {
                    records[i].SetStatus(false);
                    records[i].Clear();
                }

                i++;
            }

            // The player's row is hidden while they have no points. previousPosition is updated
            // only while points are positive.
            myRecord.SetStatus(currentPlayerPoint > 0);

            if(currentPlayerPoint > 0)
            {
                myRecord.SetPosition(currentPlayerPos);
                myRecord.SetName(GameDataContainer.PlayerData.Name);
                myRecord.SetKills(currentPlayerPoint);

                // The position change is reported only after a position is known. The rank-up
                // animation plays only when the number gets smaller, which means a better rank.
                if(previousPosition != int.MaxValue && previousPosition != currentPlayerPos)
                {
                    GameController.Instance.LeaderboardPositionChanged(previousPosition, currentPlayerPos);
                    if (currentPlayerPos < previousPosition)
                    {
                        PlayRankUpAnimation();
                    }
                }

                MonoSingleton<AchievementService>.Instance.UpdateFishSize(currentPlayerPoint);
                // The top-five achievement is sent only when the rank improves. On the first
                // scored refresh, previousPosition is int.MaxValue, so any position of 5 or better
                // counts.
                if(currentPlayerPos < previousPosition && currentPlayerPos <= 5)
                {
                    MonoSingleton<AchievementService>.Instance.UpdateLeaderBoardPos(currentPlayerPos);
                }

                previousPosition = currentPlayerPos;
            }

            LeaderboardHeader.transform.SetAsFirstSibling();
            layoutGroup.enabled = false;
            layoutGroup.enabled = true;
        }

        private string GetDisplayName(WorldLeaderboardEntry record)
        {
            return string.Format("{0}", record.DisplayName);
        }

        private void ShowLeaderboard(bool flag)
        {
            SetActive(flag);
        }

        private void SetupLeaderboardPositions()
        {
            records = GetComponentsInChildren<ControllerLeaderboardRecord>(true).ToList();
            myRecord = records.Find(record => (record).gameObject.tag == Tags.MyPlayerLeaderboardRecord);
            records.Remove(myRecord);
        }

        private void PlayRankUpAnimation()
        {
            // Stopping running coroutines restarts the pulse from the beginning if a new rank-up
            // arrives mid-animation.
            StopAllCoroutines();
            StartCoroutine(StartRankUpAnimation(0.25f));
        }

        private IEnumerator StartRankUpAnimation(float duration)
        {
            // Does nothing while the object is inactive in the hierarchy. Otherwise it targets 1.8
            // for half the duration (0.125 s of 0.25 s), then returns the target to 1.0.
            if(gameObject.activeInHierarchy)
            {
                lerp = true;
                targetScale = 1.8f;
                yield return new WaitForSeconds(duration/2.0f);
                targetScale = 1.0f;
                yield return new WaitForSeconds(duration/2.0f);
                lerp = false;
            }
        }

        private void AdjustBackgroundColor(int position)
        {
            Color32 color = Color.clear;
            switch(position)
            {
                    case 1:
                        color = FirstPosition;
                        break;
                    case 2:
                        color = SecondPosition;
                        break;
                    case 3:
                        color = ThirdPosition;
                        break;
            }
            if(myRecord.Background != null)
            {
                myRecord.Background.color = color == Color.clear ? MyRecordDefaultColor : color;
                 myRecord.Background.SetAllDirty();
            }
        }
    }
}
