namespace DradaRen
{
	/// <summary>
	/// The tier LevelManager plots a layer in: harder tiers space the obstacles closer.
	/// </summary>
	public enum PatternType
	{
		PLAIN_PLATFORM,
		VERY_EASY,
		EASY,
		MEDIUM,
		HARD,
		FILLER
	}

	/// <summary>
	/// The pick-ups GameManager.plotPowerUp places; each starts the Player power-up of its name.
	/// </summary>
	public enum PowerUpType
	{
		SHIELD,
		SPEED_BOOST,
		INVINCIBILITY,
		SPEED_UP,
		SLOWDOWN,
		MAGNET
	}
}
