/*
 * Shared network constants: buffer size 16384 (2^14) and connection timeout 5000.
 */
namespace BranoVex.Network
{
    public static class ConnectionSettings
    {
  		public const int BUFFER_SIZE = 16384;
  		public const int CONNECTION_TIMEOUT = 5000;    
    }
}
