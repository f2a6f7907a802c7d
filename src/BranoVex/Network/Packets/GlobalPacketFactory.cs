/*
 * Concrete packet factory that adds nothing; registration and parsing come from APacketFactory.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Crypto;
using BranoVex.Util;

namespace BranoVex.Network.Packets {
	public class GlobalPacketFactory : APacketFactory {
		
	}
}
