/*
 * Describes one event reward tier: the score needed to reach it, the reward's type, id and count,
 * and three signed-byte fish values. Reading and writing use the same field order. The reward type
 * is read as an enum but written as a single byte. The base packet's data is handled last in both
 * directions.
 */
using UnityEngine;
using BranoVex.Network.Buffer;
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Util;
using System;
using Calleza.Enums;


using EatMe;
using EatMe.FishBowl;

namespace Calleza.Packets{
	public class EventRewardInfo : MSPacket {
		public int requiredScore;

		public int rewardTypeId;

		public EventRewardType rewardType;
		public int rewardCnt;

		public sbyte fishStars;
		public sbyte fishLvl;
		public sbyte fishSkinId;

		public FishBowlTemplate fishBowlTemplate {
			get {
				// Looked up from the service on every access using rewardTypeId, so nothing is
				// cached on the packet.
				return Singleton<FishBowlService>.Instance.GetFishBowlTemplate (rewardTypeId);
			}
		}

		public EventRewardInfo ()
		{
			
		}

		protected override void ReadPacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{

			this.requiredScore = protocol.ReadInt (buffer);
			this.rewardType = (EventRewardType)protocol.ReadEnum (buffer, typeof(EventRewardType));
			this.rewardTypeId = protocol.ReadInt (buffer);
			this.rewardCnt = protocol.ReadInt (buffer);

			this.fishStars = protocol.ReadSByte (buffer);
			this.fishLvl = protocol.ReadSByte (buffer);
			this.fishSkinId = protocol.ReadSByte (buffer);

			// Called after this packet's own fields, so any base data follows them in the stream.
			base.ReadPacketData (protocol, buffer, pf);
		}

		protected override void WritePacketData (
			IProtocol protocol,
			ByteBuffer buffer,
			IPacketFactory pf)
		{

			protocol.WriteInt (buffer, this.requiredScore);
			protocol.WriteByte (buffer, (Byte)this.rewardType);
			protocol.WriteInt (buffer, this.rewardTypeId);
			protocol.WriteInt (buffer, this.rewardCnt);

			protocol.WriteSByte (buffer, this.fishStars);
			protocol.WriteSByte (buffer, this.fishLvl);
			protocol.WriteSByte (buffer, this.fishSkinId);

			base.WritePacketData (protocol, buffer, pf);
		}
	}
}
