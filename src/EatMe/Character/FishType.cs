namespace EatMe.Character
{
    /// <summary>
    /// Fish kinds. A fish set's id is cast to this type, and the names are used in resource paths
    /// ("GameFish/<name>") and localization keys ("FishSetName_<name>").
    /// </summary>
    public enum FishType
    {
        Piranha,
        Shark,
        PufferFish,
        Trump,
        Octopus,
        Hitler,
        BlueWhale,
        Seahorse,
        Putin,
        Turtle,
        Angler,
        Crab,
        MANDARIN,
        MIMIC,
        OTTER
    }
}
