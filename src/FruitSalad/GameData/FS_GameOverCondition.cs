/*
 * Lists the reasons a fruit salad round can end, with None as the zero default.
 */
namespace FruitSalad.GameData
{
    public enum FS_GameOverCondition
    {
        None,
        TimeUp,
        Bomb,
        PauseTimer,
        PlayTimeExceeds
    }
}
