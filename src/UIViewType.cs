/// <summary>
/// The runner's menu views a GUI button can belong to.
/// </summary>
public enum UIViewType
{
    title,
    game,
    pause,
    gameOver
}
