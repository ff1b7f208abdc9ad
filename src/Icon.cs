using UnityEngine;

/// <summary>A level button of the level-select grid: active when its level is unlocked ("levelStatus"+id).</summary>
public class Icon : MonoBehaviour
{
	public int miId;
	public GameObject _Lock;

	public void SetId(int pId)
	{
		miId = pId;
		refreshIcon();
	}

	public int GetId()
	{
		return miId;
	}

	public bool isIconActive()
	{
		return miId == 1 || PlayerPrefs.GetInt("levelStatus" + miId) == 1;
	}

	public void refreshIcon()
	{
		if (_Lock != null)
		{
			_Lock.SetActive(!isIconActive());
		}
	}

	public void UnlockThisLevel()
	{
		PlayerPrefs.SetInt("levelStatus" + miId, 1);
		refreshIcon();
	}
}
