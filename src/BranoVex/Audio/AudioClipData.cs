/*
 * Serializable record tying a Sound value to an AudioClip, a loopAfterSec time in seconds and an
 * AudioMixerType.
 */
using System;
using UnityEngine;
using Calleza.Enums;

namespace BranoVex.Audio
{
    [Serializable]
    public struct AudioClipData
    {
        public string name;
        public Sound sound;
        public AudioClip audioClip;
        public float loopAfterSec;
        public AudioMixerType mixerType;
    }
}// namespace BranoVex.Audio
