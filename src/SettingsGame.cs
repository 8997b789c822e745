/// <summary>
/// Game status: 0 in the menu, 1 while a mission's GameMaster runs.
/// </summary>
public class SettingsGame
{
    public static int GetGameStatus()
    {
        return GameMaster.Instance ? 1 : 0;
    }
}
