/// <summary>
/// Names the game's scenes; Home is the only one listed.
/// </summary>
public enum SceneName
{
    Home
}
