/// <summary>
/// Sound effects and music loops. AudioService finds a clip by this value (set per clip in the
/// inspector), and every name containing "EatFish" is a fish-eating sound.
/// </summary>
public enum Sound
{
    None,
    ButtonTap,
    AmbientWave,
    Lobby,
    BGNormal,
    CountDown,
    EatFood,
    PiranhaEatFish,
    SharkEatFish,
    PufferEatFish,
    CrabEatFish,
    BlueWhaleEatFish,
    NarwhalEatFish,
    WarlusEatFish,
    AnglerEatFish,
    FishMerge,
    EatEgg,
    FishBeingEaten,
    FishBombTrapped,
    FishLayEgg,
    FishSplit,
    FishEvolveEel,
    FishEvolveJelly,
    Evo1,
    Levelup,
    Levelup_Begin,
    Levelup_End,
    NewRecord,
    Common,
    Uncommon,
    Rare,
    Epic,
    Legendary,
    UnlockFishBowl_1,
    UnlockFishBowl_3,
    SpinesIn,
    SpinesOut
}
