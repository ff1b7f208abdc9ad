/*
 * Holds the player tag and the PlayerPrefs keys for the music, left-flip, play-count and
 * selected-character settings.
 */
using UnityEngine;

namespace DradaRen
{
	public class Constants
	{
		public const string TAG_PLAYER = "Player";

		public const string PlayerPrefs_MUSIC = "saved_Music";

		public const string PlayerPrefs_LEFT_FLIP = "saved_LeftFlip";

		public const string PlayerPrefs_TIMES_GAME_PLAYED = "saved_TimesGamePlayed";

		public const string PlayerPrefs_SELECTED_CHARACTER = "saved_selectedCharacter";

	}

}
