/*
 * Serializable entry pairing a fish type with its character controller and an active flag.
 */
using EatMe.FishCollection;
using UnityEngine;

namespace EatMe.Character {
    [System.Serializable]
    public struct FishObject {
        public bool   activeFish;
        public FishType fishType;
        public CharacterController character;
    }
}
