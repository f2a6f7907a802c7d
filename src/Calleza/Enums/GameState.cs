/*
 * Flag set of client states with distinct bits, so OFFLINE | TABLE is 5.
 */
using System;

namespace Calleza.Enums
{
    [Flags]
    public enum GameState
    {
        OFFLINE = 0x1,
        LOBBY = 0x2,
        TABLE = 0x4,
    }
}
