/// <summary>
/// Read access to the player's current choices.
/// </summary>
public class Preferences
{
    public static Preferences Instance = new Preferences();

    public int GetCurrentMode()
    {
        return GameConstants.currentMode;
    }
}
