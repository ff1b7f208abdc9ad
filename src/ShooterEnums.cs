/// <summary>
/// Names the shooter's power-up, power and particle kinds; StrikerManager names each power-up ball
/// by its PowerupTypes value.
/// </summary>
public enum PowerupTypes { COLOR, FIRE, BOMB }

public enum PowerType { BOMB, FIREBALL, WILD_CARD_BUBBLE }

public enum ParticleType { Generic, Fire, Bomb, Color }
