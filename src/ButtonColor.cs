/// <summary>
/// Colour of a generic popup button; the value indexes GenericButtonView.buttonColors.
/// </summary>
public enum ButtonColor
{
    GREEN,
    RED,
    FACEBOOK,
    GOOGLE
}
