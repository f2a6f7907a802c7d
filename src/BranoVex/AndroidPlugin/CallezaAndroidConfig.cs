using System;

namespace BranoVex.AndroidPlugin
{
    /// <summary>
    /// Inspector section of BranoVexConfig for the Android plug-in; the game reads no setting from
    /// it.
    /// </summary>
    [Serializable]
    public class CallezaAndroidConfig
    {
    }
}
