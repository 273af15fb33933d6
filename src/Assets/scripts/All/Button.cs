namespace Assets.scripts.All
{
    /// <summary>
    /// The menu's button: the same button as the game's.
    /// </summary>
    public class Button : Game.Button
    {
    }
}
