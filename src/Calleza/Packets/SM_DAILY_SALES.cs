/*
 * Daily sales messages. CM_DAILY_PURCHASE sends a product id ahead of the MSPacket base fields.
 * SM_DAILY_SALES holds a short-counted array of nested DailySaleData entries, each a product id
 * and an already-bought flag, followed by an int reset timestamp. Each entry is framed by a short
 * length prefix that the reader uses to jump to the next one.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using UnityEngine;

namespace Calleza.Packets
{
	public class CM_DAILY_PURCHASE : MSPacket
	{
		public string productId;

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			// The product id comes before the base fields on both read and write.
			productId = protocol.ReadString(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteString(buffer, productId);
			base.WritePacketData(protocol, buffer, pf);
		}
	}

	public class DailySaleData : Packet
	{
		public string productId;
		public bool alreadyBought;

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			productId = protocol.ReadString(buffer);
			alreadyBought = protocol.ReadBool(buffer);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteString(buffer, productId);
			protocol.WriteBool(buffer, alreadyBought);
		}
	}

	public class SM_DAILY_SALES : Packet
	{
		public DailySaleData[] dailySales;
		public int resetTimestampSecUtc;

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			dailySales = new DailySaleData[buffer.getShort()];
			for (int i = 0; i < dailySales.Length; i++)
			{
				// After the factory builds the entry, the position moves to the block start plus
				// the prefix length, so the next prefix is read from there.
				int optLength = protocol.ReadShort(buffer);
				int oldPos = buffer.Position;
				dailySales[i] = (DailySaleData)pf.CreatePacket(buffer, null);
				buffer.position(oldPos + optLength);
			}
			// Read after the array, so its position depends on every per-entry jump above.
			resetTimestampSecUtc = protocol.ReadInt(buffer);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteShort(buffer, dailySales.Length);
			for (int i = 0; i < dailySales.Length; i++)
			{
				protocol.WriteShort(buffer, 0);
				// The factory supplies each entry's packet id before its body is written.
				dailySales[i].SetPacketId(pf.GetPacketId(dailySales[i]));
				dailySales[i].WriteNestedPacketBody(protocol, buffer, pf);
			}
			protocol.WriteInt(buffer, resetTimestampSecUtc);
		}
	}
}
