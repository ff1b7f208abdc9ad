/*
 * Orders characters by how often PlayerData reports each one was used, so an ascending sort puts
 * the least-used first.
 */
using UnityEngine;
using System;

public class CharacterUsage : IComparable<CharacterUsage> {

	public string playerCharacter;

    /// <summary>
    /// A null argument throws when its playerCharacter is read.
    /// </summary>
    public int CompareTo(CharacterUsage characterUsage)
    {
        var a = PlayerData.GetNumCharacterUsed(playerCharacter);
        var b = PlayerData.GetNumCharacterUsed(characterUsage.playerCharacter);
            if (a > b)
                return 1;
            else if (a < b)
                return -1;
            else
                return 0;
    }
}
