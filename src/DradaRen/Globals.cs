/*
 * Static flags whose values persist across scene loads, for showing the menu and returning from
 * the shop.
 */
using UnityEngine;

namespace DradaRen
{
	public class Globals
	{

		public static bool shouldShowMenuLayer = true;
    
		public static bool isReturnedFromShopLayer = false;

	}
}
