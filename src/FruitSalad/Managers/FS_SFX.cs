/*
 * Names the fruit salad sound effects. The first eleven match FC_SFX in order, followed by three
 * knife and power-up sounds.
 */
namespace FruitSalad.Managers
{
    public enum FS_SFX
    {
        BgMusic1,
        Click1,
        Click2,
        ClockTick1,
        ClockTick2,
        FruitSpawn,
        FruitChop,
        FruitMissed,
        BombSpawn,
        BombHit,
        BombExplode,
        KnifeShoot,
        KnifeChange,
        PowerUpHit
    }
}
