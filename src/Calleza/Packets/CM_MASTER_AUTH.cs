/*
 * Serialises an authentication payload for the master server: device, account, token, resume flag,
 * ad key, versions, local time, country, a removed push key, client source and region.
 * ReadPacketData and WritePacketData walk all twelve fields in one fixed order. A new field must
 * therefore go at the same position in both methods, or every later field shifts. The two enums
 * are written as single bytes and read back through ReadEnum.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
using Calleza.Enums;

namespace Calleza.Packets
{
    public class CM_MASTER_AUTH : MSPacket, PreloadingPacket
    {
    	public Calleza.Enums.DeviceType deviceType;
    	public long accountId;
    	public string authToken;
    	public bool resumingGame;
    	public string adKey;
    	public int clientVersion;
    	public long localTime;
    	public short countryCode;
    	public string removedPushNotificationKey;
        public int clientCommonVersion;
        public Calleza.Enums.ClientSource source;
        public sbyte awsRegionId;

        public CM_MASTER_AUTH() : base(){}
        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
			 // The write side emits this with WriteByte, so DeviceType values must fit in 0–255 to
			 // survive the round trip.
			 this.deviceType = (DeviceType) protocol.ReadEnum(buffer, typeof(DeviceType));
			 this.accountId = protocol.ReadLong(buffer);
			 this.authToken = protocol.ReadString(buffer);
			 this.resumingGame = protocol.ReadBool(buffer);
			 this.adKey = protocol.ReadString(buffer);
			 this.clientVersion = protocol.ReadInt(buffer);
			 this.localTime = protocol.ReadLong(buffer);
			 this.countryCode = protocol.ReadShort(buffer);
			 this.removedPushNotificationKey = protocol.ReadString(buffer);
             this.clientCommonVersion = protocol.ReadInt(buffer);
             this.source = (ClientSource) protocol.ReadEnum(buffer, typeof(ClientSource));
             // awsRegionId is a signed byte, so only -128 to 127 can be carried.
             this.awsRegionId = protocol.ReadSByte(buffer);
            base.ReadPacketData (protocol, buffer, pf);
        }
        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
             // The byte cast keeps only the low eight bits, so a DeviceType value of 256 would go
             // out as 0.
             protocol.WriteByte(buffer, (byte)this.deviceType);
			 protocol.WriteLong(buffer, this.accountId);
			 protocol.WriteString(buffer, this.authToken);
			 protocol.WriteBool(buffer, this.resumingGame);
			 protocol.WriteString(buffer, this.adKey);
			 protocol.WriteInt(buffer, this.clientVersion);
			 protocol.WriteLong(buffer, this.localTime);
			 protocol.WriteShort(buffer, this.countryCode);
			 protocol.WriteString(buffer, this.removedPushNotificationKey);
             protocol.WriteInt(buffer, this.clientCommonVersion);
             // ClientSource has the same one-byte limit as deviceType; its position between
             // clientCommonVersion and awsRegionId must match the read order.
             protocol.WriteByte(buffer, (byte)this.source);
             protocol.WriteSByte(buffer, this.awsRegionId);
            base.WritePacketData (protocol, buffer, pf);
        }
    }
}
