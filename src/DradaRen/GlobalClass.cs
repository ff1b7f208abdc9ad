/*
 * Declares the game-state and character enums, plus a persistent singleton that works out
 * half-screen sizes in world units and pixels on wake. The selected character is stored in
 * PlayerPrefs as an int and defaults to Mike.
 */
using UnityEngine;

namespace DradaRen
{
	public enum GAME_STATE
	{
		UNKNOWN,
		MENU,
		INGAME,
		GAME_OVER,
		STORE,
		LEADERBOARD,
		SETTINGS
	}


	public enum CharacterType
	{

		Mike,
		Rico,
		Bruno,
		NUM_CHARACTERS,
		/// <summary>
		/// NUM_CHARACTERS is 3, the names after it run from 4 upward, and MIKE shares Mike's value
		/// 0.
		/// </summary>
		ASSASSIN, BEAMER, BETTY, FURY, PUNKIE, ROODY, SQUIGGLES, THE_DETECTIVE, YETI, ZOMBLOB, MIKE = Mike
	}

	public class GlobalClass : MonoBehaviour
	{

		public static GlobalClass Instance;
	
		public float screenWidth_half_meter;
		public float screenHeight_half_meter;

		public float screenWidth_half_screenCoordinate;
		public float screenHeight_half_screenCoordinate;

		public static GAME_STATE currentGameState;

		void Awake ()
		{
			// The first instance survives scene loads, and later copies are destroyed immediately.
			if (Instance != null) {
				DestroyImmediate (gameObject);
			} else {
				DontDestroyOnLoad (gameObject);
				Instance = this;
			}

			screenHeight_half_meter = Camera.main.orthographicSize;
			// Half width follows from orthographic size times aspect ratio, e.g. size 5 at
			// 1920x1080 gives about 8.89.
			screenWidth_half_meter = screenHeight_half_meter * Screen.width / Screen.height;

			screenWidth_half_screenCoordinate = Screen.width * 0.5f;
			screenHeight_half_screenCoordinate = Screen.height * 0.5f;

			currentGameState = GAME_STATE.UNKNOWN;

			Screen.orientation = ScreenOrientation.LandscapeLeft;
		}

		public static void setCurrentCharacter (CharacterType character)
		{
			PlayerPrefs.SetInt (Constants.PlayerPrefs_SELECTED_CHARACTER, (int)character);
		}

		public static CharacterType getCurrentCharacter ()
		{
			return (CharacterType)PlayerPrefs.GetInt (Constants.PlayerPrefs_SELECTED_CHARACTER, (int)CharacterType.Mike);
		}
	}
}
