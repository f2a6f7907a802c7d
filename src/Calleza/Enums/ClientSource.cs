/*
 * Store a client build comes from: APPLE_STORE 0, GOOGLE_PLAY 1.
 */
namespace Calleza.Enums
{
    public enum ClientSource
    {
        APPLE_STORE,
        GOOGLE_PLAY,
    }
}
