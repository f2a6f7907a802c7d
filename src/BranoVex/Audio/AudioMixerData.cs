/*
 * Serializable record linking an AudioMixerType value to a Unity AudioMixerGroup, with a name
 * string.
 */
using System;

using UnityEngine.Audio;

using Calleza.Enums;

namespace BranoVex.Audio
{
    [Serializable]
    public struct AudioMixerData
    {
        public string name;
        public AudioMixerType mixerType;
        public AudioMixerGroup mixerGroup;
    }
}// namespace BranoVex.Audio
