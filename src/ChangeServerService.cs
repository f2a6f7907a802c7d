using BranoVex.Util;

/// <summary>
/// The server switch that test builds show beside the settings popup. It is off unless a build
/// turns IsEnabled on; the settings popup then shows and hides it with itself.
/// </summary>
public class ChangeServerService : Singleton<ChangeServerService>
{
    public static bool IsEnabled = false;

    public void Show(bool flag)
    {
        Debug.LogFormat("[ChangeServer] Show : {0}", flag);
    }
}
