/*
 * An exit-animation marker that GUIItemsHandler looks for when a screen exits.
 */
using UnityEngine;
using DG.Tweening;
namespace MonsterTruck{
	public class MenuItemExitAnimation : MenuItemAnimation {

	}
}
