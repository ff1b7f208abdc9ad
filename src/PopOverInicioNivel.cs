/*
 * Caches the Image on its own GameObject and, while enabled, has SetContents subscribed to
 * WorldButton.OnWorldButtonPressed; the two sprites and the Text are set in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopOverInicioNivel : MonoBehaviour
{
	public Sprite image_despeja;
	public Sprite image_animales;
	public Text text;

	Image image;

	private void Awake()
	{
		image = GetComponent<Image> ();
	}

	private void OnEnable()
	{
		WorldButton.OnWorldButtonPressed += SetContents;
	}

	private void OnDisable()
	{
		// Removing the handler on disable keeps the static event from calling a disabled popover.
		WorldButton.OnWorldButtonPressed -= SetContents;
	}

	private void SetContents()
	{
	}
}
