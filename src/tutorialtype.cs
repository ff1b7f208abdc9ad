/// <summary>
/// The runner's tutorial hints; the value indexes UIHandler.tutorialSprites.
/// </summary>
public enum tutorialtype
{
    swipeleft,
    swiperight,
    slidedown,
    jump,
    powerup,
    powerupfill
}
