namespace EatMe.Character
{
    /// <summary>
    /// What a fish just ate; it picks the eating sound and the eat animation.
    /// </summary>
    public enum FoodType
    {
        Algea,
        Coin,
        Fish,
        Poop,
        Myself,
        None,
        Eater,
        SplitEater,
        Unknown
    }
}
