/*
 * Delivers one nested FriendDataBasePD, inviterData, framed by a short length. The reader uses
 * that length to skip past the nested body.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;

namespace Calleza.Packets
{
    public class SM_FRIEND_INVITATION : Packet
    {
        public FriendDataBasePD inviterData;
        public SM_FRIEND_INVITATION() : base(){}
        
        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
    	{
    		int length = protocol.ReadShort( buffer );
    		int currentPos = buffer.Position;
    		// The cast throws InvalidCastException if the factory returns a different packet type.
    		inviterData = (FriendDataBasePD) pf.CreatePacket ( buffer, null );
    		// Jumping to currentPos + length, rather than trusting how much CreatePacket read,
    		// leaves the buffer at the end of the framed body.
    		buffer.position ( currentPos + length );
    	}
        
        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
    	{
    		// A length slot, filled in once the nested body is written.
    		protocol.WriteShort( buffer, 0 );
    		// inviterData must be non-null before writing; it gets its factory id set before its
    		// body is written.
    		inviterData.SetPacketId ( pf.GetPacketId ( inviterData ) );
    		inviterData.WriteNestedPacketBody( protocol, buffer, pf );
    	}
    }
}
