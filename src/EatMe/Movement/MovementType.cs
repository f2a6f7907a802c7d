/*
 * Two control schemes, JOYSTICK as 0 (the default) and TAP as 1.
 */
namespace EatMe.Movement
{
    public enum MovementType
    {
        JOYSTICK,
        TAP
    }
}
