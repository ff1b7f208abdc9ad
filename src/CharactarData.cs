/*
 * Plain holder for helmet, shield and boots levels, all zero after construction.
 */
using UnityEngine;

public class CharactarData  {
	public int helmetLv;
	public int shieldLv;
	public int bootsLv;
	public CharactarData ()
	{
	}
}
