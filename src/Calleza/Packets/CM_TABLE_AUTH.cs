/*
 * Carries a playerId, an authToken and a resumingGame flag, read and written in that order. It
 * derives from TSPacket rather than MSPacket, and also implements PreloadingPacket. Both base
 * classes have empty read and write bodies, so the base calls add no bytes.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;

namespace Calleza.Packets
{
    public class CM_TABLE_AUTH : TSPacket, PreloadingPacket
    {
    	public long playerId;
    	public string authToken;
    	public bool resumingGame;
        
        public CM_TABLE_AUTH() : base(){}
        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
        	this.playerId = protocol.ReadLong(buffer);
        	this.authToken = protocol.ReadString(buffer);
        	this.resumingGame = protocol.ReadBool(buffer);
            base.ReadPacketData (protocol, buffer, pf);
        }
        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
        	protocol.WriteLong(buffer, playerId);
        	protocol.WriteString(buffer, authToken);
        	protocol.WriteBool(buffer, resumingGame);
            base.WritePacketData (protocol, buffer, pf);
        }
    }
}
