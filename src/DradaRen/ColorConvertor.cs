using System.Globalization;
using UnityEngine;

namespace DradaRen
{
	public class ColorConvertor
	{
		/// <summary>
		/// "RRGGBB" hex to an opaque colour, e.g. "FF8000" gives (1, 0.5, 0, 1).
		/// </summary>
		public static Color HexToColor (string hex)
		{
			byte r = byte.Parse (hex.Substring (0, 2), NumberStyles.HexNumber);
			byte g = byte.Parse (hex.Substring (2, 2), NumberStyles.HexNumber);
			byte b = byte.Parse (hex.Substring (4, 2), NumberStyles.HexNumber);
			return new Color (r / 255f, g / 255f, b / 255f, 1f);
		}
	}
}
