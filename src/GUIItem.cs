using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>An item of a screen (text, image or button).</summary>
public class GUIItem : MonoBehaviour
{
}

/// <summary>A button: a click goes to its screen's OnSelectedEvent unless it is disabled.</summary>
public class GUIItemButton : GUIItem, IPointerClickHandler
{
	public bool mbDisabled;
	public bool mbTab;

	public void setDisabled(bool pDisabled)
	{
		mbDisabled = pDisabled;
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if (mbDisabled)
		{
			return;
		}
		GUIItemsManager manager = GetComponentInParent<GUIItemsManager>();
		if (manager != null)
		{
			manager.ItemClicked(this);
		}
	}
}

public class GUIItemText : GUIItem
{
}

public class GUIItemImage : GUIItem
{
}
