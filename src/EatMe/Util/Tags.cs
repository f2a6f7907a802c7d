/*
 * Holds the tag strings used to find scene objects; MainCanvas is "Canvas", the same string
 * WebGLPanelController returns as its parent view tag, so change both together.
 */
using UnityEngine;

namespace EatMe.Util
{
    public static class Tags
    {
        #region TAG_VALUES
        public static string MyPlayerLeaderboardRecord = "MyLeaderboardRecord";
        public static string LeaderboardRecord = "LeaderboardRecord";
        public static string Food = "Food";
        public static string Player = "Player";
        public static string MainCanvas = "Canvas";
        public static string Joystick = "Joystick";
        #endregion
    }
}
