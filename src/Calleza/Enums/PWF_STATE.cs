/*
 * Three-way role state: NONE 0, HOST 1, PEER 2.
 */
namespace Calleza.Enums
{
    public enum PWF_STATE
    {
        NONE,
        HOST,
        PEER
    }
}
