/*
 * Serializes one eater's owner id, god-mode end frame, abnormal states and evolution ahead of the
 * movement fields handled by the base class. It also exposes identity and appearance properties
 * that are looked up from the owner's joined-world record in GameService. When no record exists
 * for OwnerId, these properties fall back to zero ids, common rarity, not-a-bot and a guest name.
 * ReadPacketData and WritePacketData must keep the same field order, with the base fields last in
 * both.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Util;
using Calleza.Enums;

namespace Calleza.Packets
{
	public class EaterData : EaterMovementUpdateData
	{
		/// <summary>
		/// Used by Name when no player record exists; for OwnerId 42 it yields "[Guest]42".
		/// </summary>
		private const string GUEST_NAME_FORMAT = "[Guest]{0}"; 
		private const sbyte DEFAULT_ID = 0;

		public sbyte FishId 
		{ 
			get 
			{ 
				return playerData != null ? playerData.fishId : DEFAULT_ID;
			} 
		}
		public sbyte SkinId { get { return playerData != null ? playerData.skinId : DEFAULT_ID; } }
		public string Name { get { return playerData != null ? playerData.name : string.Format(GUEST_NAME_FORMAT, OwnerId); } }
		public bool IsBot { get { return playerData != null && playerData.isBot; } }
		public short HatId { get { return playerData != null ? playerData.hatId : DEFAULT_ID; } }
		public Rarity Rarity { get { return playerData != null ? playerData.Rarity : Rarity.COMMON; } }

		public long OwnerId;
		public int GodModeTillFrame;
		public AbnormalStateType[] state;
		public sbyte evolution;

		/// <summary>
		/// Queried again on every property access, so each property reflects whatever record
		/// GameService holds at that moment.
		/// </summary>
		private SM_PLAYER_JOINED_WORLD playerData
		{
			get
			{
				return Singleton<GameService>.Instance.GetPlayerData(OwnerId);
			}
		}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			this.OwnerId		= protocol.ReadLong(buffer);
			this.GodModeTillFrame = protocol.ReadInt (buffer);
			// The state count comes first as a short, read directly from the buffer, and it sizes
			// the array before each entry is read.
			this.state = new AbnormalStateType[(int)buffer.getShort ()];
			for (int i = 0; i < state.Length; i++) 
			{
				this.state [i] = (AbnormalStateType)protocol.ReadEnum (buffer, typeof(AbnormalStateType));
			}
			evolution			= protocol.ReadSByte(buffer);
	
			// Base fields are read after this class's fields, matching WritePacketData, which
			// writes the base last.
			base.ReadPacketData (protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteLong(buffer, this.OwnerId);
			protocol.WriteInt (buffer, this.GodModeTillFrame);
			// Writes the count so the reader can size its array; each state then goes out as a
			// single byte.
			protocol.WriteShort (buffer, this.state.Length);
			for (int i = 0; i < state.Length; i++) 
			{
				protocol.WriteByte (buffer, (byte)state [i]);
			}
			protocol.WriteSByte(buffer, evolution);

			base.WritePacketData (protocol, buffer, pf);
		}
	}
}
