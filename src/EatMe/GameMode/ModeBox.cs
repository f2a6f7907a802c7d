/*
 * Immutable pairing of a GameType with a required number of plays, both fixed at construction.
 */
using System;
using Calleza.Enums;


namespace EatMe.GameMode
{
	public class ModeBox
    {
        public readonly GameType Type;
        public readonly int RequiredNumberOfPlays;

        public ModeBox(GameType type, int numOfPlays) {
            Type = type;
            RequiredNumberOfPlays = numOfPlays;
        }

	}
}
