using System.Collections;
using UnityEngine;

/// <summary>
/// An item's entry: it shows after _Delay and settles after _Duration (real time, so it runs
/// while the game is paused), then calls back with the item.
/// </summary>
public class MenuItemEntryAnim : MonoBehaviour
{
	public delegate void AnimationCallBack(GameObject item);

	public float _Delay;
	public float _Duration = 0.3f;
	/// <summary>Played by the screen's Init; off for items the screen plays itself.</summary>
	public bool _PlayOnInit = true;

	public void beginAnimationWithCallBack(AnimationCallBack pCallBack)
	{
		StopAllCoroutines();
		StartCoroutine(Animate(pCallBack));
	}

	private IEnumerator Animate(AnimationCallBack pCallBack)
	{
		if (_Delay > 0f)
		{
			yield return new WaitForSecondsRealtime(_Delay);
		}
		if (_Duration > 0f)
		{
			yield return new WaitForSecondsRealtime(_Duration);
		}
		SendMessage("OnEntryAnimationDone", SendMessageOptions.DontRequireReceiver);
		if (pCallBack != null)
		{
			pCallBack(gameObject);
		}
	}
}

/// <summary>An item's exit: calls back with the item after _Duration (real time).</summary>
public class MenuItemExitAnim : MonoBehaviour
{
	public float _Duration = 0.3f;

	public void beginAnimationWithCallBack(MenuItemEntryAnim.AnimationCallBack pCallBack)
	{
		if (!isActiveAndEnabled)
		{
			if (pCallBack != null)
			{
				pCallBack(gameObject);
			}
			return;
		}
		StopAllCoroutines();
		StartCoroutine(Animate(pCallBack));
	}

	private IEnumerator Animate(MenuItemEntryAnim.AnimationCallBack pCallBack)
	{
		yield return new WaitForSecondsRealtime(_Duration);
		if (pCallBack != null)
		{
			pCallBack(gameObject);
		}
	}
}
