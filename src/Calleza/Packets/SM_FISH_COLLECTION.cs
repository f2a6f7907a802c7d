/*
 * Delivers a batch of SM_FISH_INFO packets followed by a lastPart flag, then the MSPacket base
 * fields. Each fish is nested behind a length prefix, so the flag is read from the position just
 * past the last fish's declared length.
 */
using System;
using BranoVex.Network;
using BranoVex.Network.Packets;
using Calleza.Enums;
using Buffer = BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_FISH_COLLECTION : MSPacket 
	{
		public SM_FISH_INFO[] fishes;
		public bool lastPart;
		
		public SM_FISH_COLLECTION() 
		{

		}

		protected override void ReadPacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			this.fishes = new SM_FISH_INFO[(int)buffer.getShort()];
			for(int i = 0; i < this.fishes.Length; i++)
			{
				int len = protocol.ReadShort(buffer);
				int pos = buffer.Position;
				this.fishes[i] = (SM_FISH_INFO)pf.CreatePacket(buffer, null);
				buffer.position(pos + len);
			}
			// Read only after every fish has been skipped past; with a zero count the flag sits
			// directly after the count.
			this.lastPart = protocol.ReadBool(buffer);

			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteShort(buffer, this.fishes.Length);
			for(int i = 0; i < this.fishes.Length; i++)
			{
				protocol.WriteShort(buffer, 0);
				this.fishes[i].SetPacketId(pf.GetPacketId(this.fishes[i]));
				this.fishes[i].WriteNestedPacketBody(protocol, buffer, pf);
			}
			protocol.WriteBool(buffer, this.lastPart);

			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
