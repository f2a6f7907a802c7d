/*
 * Server message naming an invited friend by display name and social id, together with an int
 * reward. The two strings come before the reward in both directions, and no base data is involved.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_REWARD_FOR_INVITED_FRIEND : Packet
	{
		public string name;
		public string facebookId;
		public int reward;
		
		
		protected override void ReadPacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			name = protocol.ReadString(buffer);
			facebookId = protocol.ReadString(buffer);
			reward = protocol.ReadInt(buffer);
		}



		protected override void WritePacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteString(buffer, name);
			protocol.WriteString(buffer, facebookId);
			protocol.WriteInt(buffer, reward);
		}
    }
}
