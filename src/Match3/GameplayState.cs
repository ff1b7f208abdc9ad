namespace Match3
{
    /// <summary>
    /// Where the player's move stands: idle, one piece selected, or a swap and its cascade playing.
    /// </summary>
    public enum GameplayState
    {
        None,
        SelectionStarted,
        Animating
    }

    /// <summary>
    /// Why the game ended; None when the platform ended it.
    /// </summary>
    public enum GameOverCondition
    {
        None,
        PauseTimer,
        PlayTimeExceeds,
        AllLevelsCompleted
    }
}
