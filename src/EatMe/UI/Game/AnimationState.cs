/*
 * Three progress states valued 0 to 2. The enum has no access modifier, so it is internal to its
 * assembly.
 */
namespace EatMe.UI.Game
{
    enum AnimationState
    {
        NOT_STARTED,
        IN_PROGRESS,
        COMPLETED
    }
}
