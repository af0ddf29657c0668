/// <summary>
/// Class with no state, only a parameterless constructor.
/// </summary>
public class GameMode
{
    public GameMode()
    {
    }
}
