
/*
 * Sends the list of world regions as a short count followed by one size-framed WorldRegionData
 * packet per region, and each region nests its own framed background fish entries.
 */
namespace Calleza.Packets
{
	public class SM_WORLD_REGIONS : MSPacket
	{
		public WorldRegionData[] regionsData;
		
		#region public
		
		public SM_WORLD_REGIONS()
		{
		}
		
		#endregion
		//--------------------------------------------------------------------------
		#region protected
		
		protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			regionsData = new WorldRegionData[buffer.getShort()];
			for(int i = 0; i < regionsData.Length; ++i)
			{
				int payloadSize = protocol.ReadShort(buffer);
				int position = buffer.Position;
				regionsData[i] = (WorldRegionData)pf.CreatePacket(buffer, null);
				// Skipping to position plus payloadSize keeps the loop aligned on the next
				// region's size slot; for example, a frame declared as 30 bytes starting at 10
				// puts the next slot at 40.
				buffer.position(position + payloadSize);

			}

			base.ReadPacketData (protocol, buffer, pf);
		}
		
		protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			protocol.WriteShort(buffer, regionsData.Length);
			for(int i = 0; i < regionsData.Length; ++i)
			{
				protocol.WriteShort(buffer, 0);
				regionsData[i].SetPacketId(pf.GetPacketId(regionsData[i]));
				regionsData[i].WriteNestedPacketBody(protocol, buffer, pf);

			}

			base.WritePacketData (protocol, buffer, pf);
		}
		
		#endregion
	}
}
