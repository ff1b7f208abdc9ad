/*
 * Static helpers that load the in-game or shop scene by name through SceneManager.LoadScene, which
 * replaces the current scene.
 */
using UnityEngine.SceneManagement;

namespace DradaRen
{
	public class SceneLoader
	{
		public const string SCENE_INGAME = "MainScene";
		public const string SCENE_SHOP = "ShopScene";

		public static void LoadScene_Ingame ()
		{
			SceneManager.LoadScene (SCENE_INGAME);
		}

		public static void LoadScene_Shop ()
		{
			SceneManager.LoadScene (SCENE_SHOP);
		}
	}
}
