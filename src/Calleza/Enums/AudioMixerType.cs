/*
 * Three audio mixer modes, valued implicitly 0, 1 and 2.
 */
namespace Calleza.Enums
{
    public enum AudioMixerType
    {
        NORMAL,
        HIGH,
        SHARK
    }
}
