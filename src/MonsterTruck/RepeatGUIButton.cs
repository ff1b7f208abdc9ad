/*
 * Reports selection to its handler every frame the left button is held over it, unless disabled.
 */
using UnityEngine;
namespace MonsterTruck{
	public class RepeatGUIButton : GUIButton {

		private void OnMouseOver()
		{
			if(!_ButtonIsDisable){
			if(Input.GetMouseButton(0)){
                    _gUIItemsHandler.OnSelectedEvent(gameObject);
				}
			}
		}
	}
}
