using System.Collections;
using UnityEngine;

/// <summary>
/// After its item's entry animation, counts the seconds up to _Count on the item's text; when the
/// count completes unpaused, _CallBack runs.
/// </summary>
public class PostEntryCountUp : MonoBehaviour
{
	public delegate void CountCompleted();

	public int _Count = 10;
	public CountCompleted _CallBack;

	private bool mbPaused;

	private void OnEntryAnimationDone()
	{
		mbPaused = false;
		StopAllCoroutines();
		StartCoroutine(CountUp());
	}

	private IEnumerator CountUp()
	{
		GUIText text = GetComponent<GUIText>();
		for (int i = 0; i <= _Count; i++)
		{
			if (text != null)
			{
				text.text = string.Empty + i;
			}
			yield return new WaitForSecondsRealtime(1f);
			if (mbPaused)
			{
				yield break;
			}
		}
		if (_CallBack != null)
		{
			_CallBack();
		}
	}

	public void PauseCount()
	{
		mbPaused = true;
	}
}
