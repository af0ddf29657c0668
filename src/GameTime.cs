using UnityEngine;

/// <summary>
/// The game clock. It follows the engine's scaled frame time, so a timeScale of 0 stops whatever
/// moves by it.
/// </summary>
public class GameTime
{
    public static GameTime gameTime = new GameTime();

    public float DeltaTime
    {
        get
        {
            return Time.deltaTime;
        }
    }
}
