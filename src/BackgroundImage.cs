/*
 * Shows one sprite, picked at random from imgWorlds, on BgImage when the scene starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackgroundImage : MonoBehaviour
{
	public Image BgImage;
	public Sprite[] imgWorlds;

	void Start()
	{
		// The int overload of Random.Range excludes its upper bound, so with three sprites the
		// index is 0, 1 or 2.
		int random = Random.Range (0, imgWorlds.Length);
		BgImage.sprite = imgWorlds [random];
	}
}
