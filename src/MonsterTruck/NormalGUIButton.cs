/*
 * A plain button requiring a BoxCollider, which Unity mouse events need.
 */
using UnityEngine;
namespace MonsterTruck{
	[RequireComponent (typeof (BoxCollider))]
	public class NormalGUIButton : GUIButton {
	}
}
