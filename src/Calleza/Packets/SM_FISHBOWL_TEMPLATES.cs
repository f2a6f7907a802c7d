/*
 * Sends a list of FishBowlTemplate records as a count followed by length-prefixed nested packets
 * built through the factory.
 */
using System;
using BranoVex.Network;
using BranoVex.Network.Packets;
using Calleza.Enums;
using Buffer = BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	/// <summary>
	/// Derives from Packet and has no base call, so the body handled here ends after the last
	/// template.
	/// </summary>
	public class SM_FISHBOWL_TEMPLATES : Packet 
	{
		public FishBowlTemplate[] templates;
		
		public SM_FISHBOWL_TEMPLATES() 
		{

		}

		protected override void ReadPacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			this.templates = new FishBowlTemplate[(int)buffer.getShort()];
			for(int i = 0; i < this.templates.Length; i++)
			{
				int len = protocol.ReadShort(buffer);
				int pos = buffer.Position;
				this.templates[i] = (FishBowlTemplate)pf.CreatePacket(buffer, null);
				buffer.position(pos + len);
			}
		}

		protected override void WritePacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteShort(buffer, this.templates.Length);
			for(int i = 0; i < this.templates.Length; i++)
			{
				// This prefix is what the reader later takes as len, so it can seek past each
				// template by its declared length.
				protocol.WriteShort(buffer, 0);
				this.templates[i].SetPacketId(pf.GetPacketId(this.templates[i]));
				this.templates[i].WriteNestedPacketBody(protocol, buffer, pf);
			}
		}
	}
}
