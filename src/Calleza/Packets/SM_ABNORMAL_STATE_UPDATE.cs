/*
 * Reports, for the entity whose short id is EaterId, which abnormal states were added and which
 * were removed. The two sets travel as count-prefixed lists of AbnormalStateType, and the TSPacket
 * base data follows them.
 */
using System;

using Calleza.Enums;

namespace Calleza.Packets
{
	public class SM_ABNORMAL_STATE_UPDATE : TSPacket
	{
		#region members
		
		public Int16 EaterId;
		public AbnormalStateType[] newStates;
		public AbnormalStateType[] removedStates;
		
		#endregion
		//--------------------------------------------------------------------------
		#region public
		
		public SM_ABNORMAL_STATE_UPDATE()
		{
		}
		
		#endregion
		//--------------------------------------------------------------------------
		#region protected
		
		protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			EaterId = protocol.ReadShort(buffer);
			
			newStates = new AbnormalStateType[buffer.getShort()];
			for (int i = 0; i < newStates.Length; ++i)
			{
				// The reader asks the protocol to decode an enum by type, while the writer below
				// sends each state as a single byte cast from the enum.
				newStates[i] = (AbnormalStateType)protocol.ReadEnum(buffer, typeof(AbnormalStateType));
			}
			
			removedStates = new AbnormalStateType[buffer.getShort()];
			for (int i = 0; i < removedStates.Length; ++i)
			{
				removedStates[i] = (AbnormalStateType)protocol.ReadEnum(buffer, typeof(AbnormalStateType));
			}
			
			base.ReadPacketData (protocol, buffer, pf);
		}
		
		protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			protocol.WriteShort(buffer, EaterId);
			
			// Example: two new states and none removed writes EaterId, the count 2, two state
			// bytes, then the count 0 with nothing after it.
			protocol.WriteShort(buffer, newStates.Length);
			for (int i = 0; i < newStates.Length; ++i)
			{
				protocol.WriteByte(buffer, (byte)newStates[i]);
			}
			
			protocol.WriteShort(buffer, removedStates.Length);
			for (int i = 0; i < removedStates.Length; ++i)
			{
				protocol.WriteByte(buffer, (byte)removedStates[i]);
			}
			
			base.WritePacketData (protocol, buffer, pf);
		}
		
		#endregion
	}
}
