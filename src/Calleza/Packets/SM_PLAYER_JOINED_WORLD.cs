/*
 * Announces a player joining. It sends a long id, a name string, fish and skin ids as signed
 * bytes, a bot flag, a short hat id and a rarity enum, then the base data.
 */
using UnityEngine;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;
using BranoVex.Network;
using Calleza.Enums;

namespace Calleza.Packets
{
	public class SM_PLAYER_JOINED_WORLD : TSPacket
	{
		
		public long playerId;
		
		public string name;
		
		public sbyte fishId;
		
		public sbyte skinId;
		
		public bool isBot;
		
		public short hatId;
		
		public Rarity fishRarity;
		
		public sbyte EvoId;
		
		/// <summary>
		/// A read-only view of fishRarity with no storage of its own.
		/// </summary>
		public Rarity Rarity {
			get{ return fishRarity;}
		}
	
		public SM_PLAYER_JOINED_WORLD ()
		{
		}

		protected override void ReadPacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			playerId = protocol.ReadLong(buffer);
			name = protocol.ReadString(buffer);
			fishId = protocol.ReadSByte(buffer);
			skinId = protocol.ReadSByte(buffer);
			isBot = protocol.ReadBool(buffer);
			hatId = protocol.ReadShort(buffer);
			// Rarity is read through ReadEnum with its type but written as one byte, so its values
			// must fit in a byte.
			fishRarity = (Rarity)protocol.ReadEnum(buffer, typeof(Rarity));
			
			base.ReadPacketData (protocol, buffer, pf);
		}

		protected override void WritePacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteLong(buffer,playerId);
			protocol.WriteString(buffer,name);
			protocol.WriteSByte(buffer,fishId);
			protocol.WriteSByte(buffer,skinId);
			protocol.WriteBool(buffer,isBot);
			protocol.WriteShort(buffer,hatId);
			protocol.WriteByte(buffer,(byte)fishRarity);
			base.WritePacketData (protocol, buffer, pf);
		}
	}
}
