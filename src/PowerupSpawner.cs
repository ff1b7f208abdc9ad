/*
 * Chooses, for each session power-up table entry, one random level in the entry's inclusive range
 * for a shield and one for a booster, when the entry's count is above zero. The canPlace methods
 * then report whether a given level index was picked.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class PowerUpSpawner
{
    private List<int> shieldPos;
    private List<int> boosterPos;

    public PowerUpSpawner()
    {
        shieldPos = new List<int>();
        boosterPos = new List<int>();
        var sessionInfo = Session.Instance.GetSessionInfo<BHSessionInfo>();

        for(int i=0;i<sessionInfo.PowerUpTableEntries.Length;i++)
        {
            int start = sessionInfo.PowerUpTableEntries[i].StartLevel;
            int end = sessionInfo.PowerUpTableEntries[i].EndLevel;
            int shieldCount = sessionInfo.PowerUpTableEntries[i].Shield;
            int boostCount = sessionInfo.PowerUpTableEntries[i].Boost;

            if (shieldCount > 0)
            {
                // Only one level is chosen per entry whatever the count: Shield 3 over levels 10
                // to 20 adds a single level from 10 to 20.
                shieldPos.Add(Random.Range(start, end + 1));
            }

            if (boostCount > 0)
            {
                boosterPos.Add(Random.Range(start, end + 1));
            }
        }
    }

    public bool canPlaceShield(int index)
    {
        return shieldPos.Contains(index);
    }

    public bool canPlaceBooster(int index)
    {
        return boosterPos.Contains(index);
    }

}
