/*
 * Carries one float, the evolution food cost multiplier, ahead of the MSPacket base data.
 * ReadPacketData and WritePacketData keep that order, so the float must be read before the base
 * call just as it is written before it.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
namespace Calleza.Packets
{
    public class SM_EVOLUTION_FOOD_COST_MULTIPLIER_CHANGED : MSPacket
    {
        public float evolutionFoodCostMultiplier;
        public SM_EVOLUTION_FOOD_COST_MULTIPLIER_CHANGED()
        {

        }

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            evolutionFoodCostMultiplier = protocol.ReadFloat(buffer);

            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteFloat(buffer, evolutionFoodCostMultiplier);

            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
