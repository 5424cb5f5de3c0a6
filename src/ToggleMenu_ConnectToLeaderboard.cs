/// <summary>
/// A GuiPage that adds one public handler, onMouseUpConnectToLeaderboard, which performs no action.
/// </summary>
public class ToggleMenu_ConnectToLeaderboard : GuiPage
{
    public void onMouseUpConnectToLeaderboard()
    {
    }
}
