/*
 * Holds a scored event: title, start and end times in seconds, the current score, an ordered array
 * of reward tiers and an icon. Tier lookup scans requiredScore from the last tier down, so the
 * array is taken to be in ascending score order, and index lookups are clamped into the array. The
 * progress properties all build on that tier index. UpdateScore and UpdateTimer push new values to
 * subscribers, and ClearEvent removes every subscriber. Rewards travel as nested packets, each
 * behind a short length prefix.
 */
using UnityEngine;
using BranoVex.Network.Buffer;
using BranoVex.Network;
using BranoVex.Network.Packets;

using System;
using BranoVex;
using BranoVex.Util;
using Debug = BranoVex.Util.Debug;
using Calleza.Enums;

namespace Calleza.Packets{
	public class SM_EVENT_INFO : MSPacket {
		public string title;
		public int startTimeSecUtc;
		public int endTimeSecUtc;

		public int score;

		public EventRewardInfo[] rewards;
		public EventIconType icon;
		/// <summary>
		/// The index is clamped, so on the last tier this returns that same tier, and below the
		/// first tier (index -1) it returns tier 0.
		/// </summary>
		public EventRewardInfo NextReward{
			get{
				return GetRewardInfoByIndex (GetRewardIndexByScore (score) + 1);
			}
		}

		public EventRewardInfo CurrentReward{
			get{
				return GetRewardInfoByScore (score);
			}
		}

		public int CurrentRewardIndex{
			get{
				return GetRewardIndexByScore (score);
			}
		}

		/// <summary>
		/// With tiers at 100 and 300 and a score of 150, the current index is 0, so this gives
		/// (150-100)/(300-100) = 0.25. On the last tier the span is 0, and GetRatio returns 1.
		/// </summary>
		public float ProgressToNextReward{
			get{
				return GetRatio (score - GetRequiredScoreByIndex (GetRewardIndexByScore (score)),
					NextReward.requiredScore - GetRequiredScoreByIndex (GetRewardIndexByScore (score)));
			}
		}

		public float ProgressInTotal{
			get{
				return GetTotalRatioByScore(score);
			}
		}
		public float ProgressInTotalAvg{
			get{
				return GetTotalAvgRatioByScore(score);
			}
		}

		public bool IsEventStarted{
			get{
				return DateTime.Now >= DateUtil.GetDateTimeBySec (startTimeSecUtc);
			}
		}

		public bool IsEventEnded{
			get{
				return DateTime.Now >= DateUtil.GetDateTimeBySec (endTimeSecUtc);
			}
		}

		public int TimeLeftInSec{
			get{
				// Goes negative once the end time has passed.
				return (int)(DateUtil.GetDateTimeBySec (endTimeSecUtc) - DateTime.Now).TotalSeconds;
			}
		}

		public int CollectionEventItemId{
			get{
				// Logs on every access; the item id is simply the icon's numeric enum value.
				Debug.LogFormat ("[SM_EVENT_INFO] {0} >> {1}", icon, (int)icon);
				return (int)this.icon;
			}
		}

		public SM_EVENT_INFO ()
		{
			
		}

		public event Action<int> OnEventScoreUpdated;
		public event Action<int> OnEventTimerUpdated;

		public void ClearEvent(){
			OnEventTimerUpdated = null;
			OnEventScoreUpdated = null;
		}

		public void UpdateTimer(int timeLeftInSec){
			if (OnEventTimerUpdated != null) {
				OnEventTimerUpdated (timeLeftInSec);
			}
		}

		public void UpdateScore(int newScore){
			Debug.LogFormat ("[SM_EVENT_INFO by Client] UpdateScore : {0} >> {1}", score, newScore);
			this.score = newScore;
			if (OnEventScoreUpdated != null) {
				OnEventScoreUpdated (newScore);
			}
		}

		public int GetRewardIndexByScore(int score){
			// Returns the highest tier whose requiredScore is at most score, or -1 when the score
			// is below every tier.
			for (int i = rewards.Length - 1; i >= 0; i--) {
				if(score >= rewards[i].requiredScore){
					return i;
				}
			}
			return -1;
		}

		public EventRewardInfo GetRewardInfoByScore(int score){
			return GetRewardInfoByIndex (GetRewardIndexByScore(score));
		}

		public EventRewardInfo GetRewardInfoByIndex(int index){
			// Clamping turns -1 into 0 and any index past the end into the last tier.
			return rewards[Mathf.Clamp (index, 0, rewards.Length - 1)];
		}

		public float GetTotalRatioByScore(int score){
			// Measured against the last tier's requiredScore, ignoring the spacing between tiers.
			return GetRatio(score, GetRewardInfoByIndex(rewards.Length - 1).requiredScore);
		}

		public float GetTotalAvgRatioByScore(int score){
			float result = 0;
			for (int i = 0; i < rewards.Length; i++) {
				// Each tier gets an equal share of the bar whatever its score gap. With tiers at
				// 100 and 300 and a score of 200, the tier ratios are 1 and (200-100)/200 = 0.5,
				// which averages to 0.75.
				result += GetSpecificRatioByScore (score, i) / rewards.Length;
			}
			return result;
		}

		public float GetSpecificRatioByScore(int score, int idx){
			// Uses the previous tier's score as the base, which is 0 for tier 0 through
			// GetSpecificRequiredScore.
			float max = rewards [idx].requiredScore - GetSpecificRequiredScore (idx - 1);
			float current = score - GetSpecificRequiredScore (idx - 1);
			return Mathf.Clamp01(current / max);
		}

		public float GetSpecificRequiredScore(int idx){
			if (idx >= 0 && idx < rewards.Length) {
				return rewards[idx].requiredScore;
			}

			return 0;
		}

		private float GetRatio(float current, float max){
			// A zero span counts as complete instead of dividing by zero.
			return max != 0 ? Mathf.Clamp01 (current / max) : 1;
		}

		private int GetRequiredScoreByIndex(int index){
			// The -1 "below every tier" index maps to a baseline of 0.
			if (index >= 0) {
				return GetRewardInfoByIndex (index).requiredScore;
			}
			return 0;
		}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			this.title = protocol.ReadString(buffer);
			this.startTimeSecUtc = protocol.ReadInt(buffer);
			this.endTimeSecUtc = protocol.ReadInt(buffer);
			this.score = protocol.ReadInt(buffer);

			this.rewards = new EventRewardInfo[buffer.getShort()];
			for(int i=0; i<this.rewards.Length; ++i) {
				// The byte size is read before the nested body. Setting the position to pos + size
				// afterwards skips any bytes the nested parse left unread.
				int size = protocol.ReadShort( buffer );
				int pos = buffer.Position;
				this.rewards[i] = (EventRewardInfo)pf.CreatePacket(buffer, null);
				buffer.position (pos + size);
			}

			this.icon = (EventIconType)protocol.ReadEnum (buffer, typeof(EventIconType));
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteString(buffer, this.title);
			protocol.WriteInt(buffer, this.startTimeSecUtc);
			protocol.WriteInt(buffer, this.endTimeSecUtc);
			protocol.WriteInt(buffer, this.score);

			protocol.WriteShort(buffer, this.rewards.Length);
			for(int i=0; i < this.rewards.Length; ++i) {
				// A length slot, filled in once the nested body is written.
				protocol.WriteShort( buffer, 0 );
				// Stamps each reward with the id the factory assigns to it before writing its
				// nested body.
				rewards[i].SetPacketId( pf.GetPacketId (rewards[i]) );
				rewards[i].WriteNestedPacketBody(protocol, buffer, pf);
			}

			// One byte, matching the enum read in ReadPacketData.
			protocol.WriteByte (buffer, (byte)icon);

			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
