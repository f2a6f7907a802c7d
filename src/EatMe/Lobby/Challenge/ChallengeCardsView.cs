/*
 * Exposes the Grid transform both as a public field and through GetGridTransform, which returns
 * that same reference.
 */
using UnityEngine;
using EatMe.GameData;
using EatMe.Util;

namespace EatMe.Lobby.Challenge
{
    public class ChallengeCardsView : BasicView
    {
        public Transform Grid;

        public Transform GetGridTransform()
        {
            return Grid;
        }
    }
}
