/// <summary>
/// Build indices of the game's scenes.
/// </summary>
public enum SceneIndex
{
    Init = 0,
    Home = 1,
    Board = 2
}
