/*
 * An entry-animation marker that GUIItemsHandler looks for when a screen enters.
 */
using UnityEngine;
using DG.Tweening;
namespace MonsterTruck{
	public class MenuItemEntryAnimation : MenuItemAnimation {

		private void Awake()
		{
		}
	}
}
