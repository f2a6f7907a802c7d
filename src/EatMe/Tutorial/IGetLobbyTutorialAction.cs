/*
 * Lets a view return the LobbyTutorialAction to use for a given lobby tutorial state.
 */
namespace EatMe.Tutorial
{
    public interface IGetLobbyTutorialAction
    {
        LobbyTutorialAction GetLobbyTutorialAction(LobbyTutorialState state);
    }
}
