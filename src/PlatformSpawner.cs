/*
 * Builds the whole run's sequence of platform pattern keys when constructed, from the session's
 * obstacle and tile tables and two JSON files. For each table entry it splits the entry's lasers
 * and spikes randomly over its levels. It then picks a platform count per level that has patterns
 * for that laser and spike mix, and a pattern key per level. Keys go into keys in level order.
 * previousLaserCount and previousKey carry over between entries, so the adjacency and fail-safe
 * rules also hold across entry boundaries. AddRotatingPlatforms later inserts rotating entries
 * into the same list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SimpleJSON;

[System.Serializable]
public class PlatformSpawner
{
    private string previousKey = string.Empty;

    private int previousLaserCount;
    private int currentIndex;

    private List<int> laserCountList;
    private List<int> spikeCountList;
    private List<int> floorCountList;

    private JSONNode platformJSONNode;
    public JSONNode patternJSONNode;
    public List<string> keys;

    public PlatformSpawner(TextAsset PlatformJSON, TextAsset PatternJSON)
    {
        var sessionInfo = Session.Instance.GetSessionInfo<BHSessionInfo>();
        keys = new List<string>();
        platformJSONNode = JSON.Parse(PlatformJSON.text);
        patternJSONNode = JSON.Parse(PatternJSON.text);

        for (int i = 0; i < sessionInfo.ObstacleTableEntries.Length; i++)
        {
            int startLevel = sessionInfo.ObstacleTableEntries[i].StartLevel;
            int endLevel = sessionInfo.ObstacleTableEntries[i].EndLevel;

            // Level ranges are inclusive, so levels 5 to 9 give 5 levels.
            int totalLevelCount = endLevel - startLevel + 1;

            int totalSpikeCount = sessionInfo.ObstacleTableEntries[i].TotalSpikes;
            int maxSpikeCount = sessionInfo.ObstacleTableEntries[i].MaxSpikesPerLevel;
            int totalLaserCount = sessionInfo.ObstacleTableEntries[i].TotalLasers;
            int maxLaserCount = sessionInfo.ObstacleTableEntries[i].MaxLasersPerLevel;
            // TileLimitTableEntries is read with the same index, so it needs at least as many
            // entries as ObstacleTableEntries.
            int minTileCount = sessionInfo.TileLimitTableEntries[i].MinTiles;

            // Order matters: CalculateFloors reads the laserCountList and spikeCountList fields
            // that these two calls set.
            laserCountList = CalculateLasers(totalLaserCount, maxLaserCount, totalLevelCount);
            spikeCountList = CalculateSpikes(totalSpikeCount, maxSpikeCount, totalLevelCount);
            floorCountList = CalculateFloors(minTileCount, totalLevelCount);

            for (int j = 0; j < laserCountList.Count; j++)
            {
                string key = GetKey(laserCountList[j], spikeCountList[j], floorCountList[j]);
                keys.Add(key);
            }
        }
    }

    private List<int> CalculateLasers(int totalLasers, int maxLasers, int totalLevels)
    {

        if(totalLasers > 7)
        {
            Debug.LogError("Total Lasers should not increase 7");
        }

        List<int> laserCountList = new List<int>();

        int randomLasers = 0;
        int remainingLasers = totalLasers;

        for (int i = 0; i < totalLevels; i++)
        {
            int numLasers = 0;

            // Integer Random.Range excludes its upper bound, so numLasers is one past the highest
            // draw. If the last level of the previous entry had 2 lasers, this level draws 0 or 1.
            // A level after a 2 in this entry has an upper bound of at most 1, so it draws 0.
            // Otherwise it draws 0 to min(maxLasers, remaining); with max 2 and remaining 5 that
            // is 0, 1 or 2.
            if(i == 0 && previousLaserCount == 2)
            {
                numLasers = Mathf.Min(2, remainingLasers + 1);
            }
            else if (i > 0 && laserCountList[i-1] == 2)
            {
                numLasers = (maxLasers < 2)? maxLasers: 1;
            }
            else
            {
                numLasers = Mathf.Min(maxLasers, remainingLasers) + 1;
            }

            randomLasers = Random.Range(0, numLasers);
            laserCountList.Add(randomLasers);

            // The clamp keeps the remaining count from going below zero.
            remainingLasers = Mathf.Clamp(remainingLasers - randomLasers, 0, remainingLasers);

            // The cap shrinks to what is left, so with 1 laser remaining later levels draw at most
            // 1.
            if(remainingLasers < maxLasers)
            {
                maxLasers = remainingLasers;
            }
        }

        // Whatever is left is handed out one laser at a time to the floors holding the fewest
        // lasers. A nonzero floor beside a 2-laser floor is skipped; when every lowest floor is
        // skipped, the rest is left out.
        while (remainingLasers != 0)
        {
            // Indices of every level holding the current lowest laser count.
            List<int> localMinIndices = laserCountList
           .Select((list, index) => new { list, index })
           .Where(t => t.list == laserCountList.Min())
           .Select(t => t.index)
           .ToList();

            for (int i = 0; i < localMinIndices.Count;)
            {
                int localMinIndex = localMinIndices[i];
                // A level is skipped when it is nonzero and sits after the previous entry's last
                // 2, after a 2, or before a 2.
                bool logicA = (localMinIndex == 0 && previousLaserCount == 2 && laserCountList[localMinIndex] != 0);
                bool logicB = (localMinIndex > 0 && laserCountList[localMinIndex - 1] == 2 && laserCountList[localMinIndex] != 0);
                bool logicC = (localMinIndex < laserCountList.Count - 1 && laserCountList[localMinIndex + 1] == 2 && laserCountList[localMinIndex] != 0);

                if (logicA || logicB || logicC)
                {
                    localMinIndices.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }

            if (localMinIndices.Count == 0)
            {
                break;
            }

            // One laser goes to a random eligible level per pass.
            int rand = Random.Range(0, localMinIndices.Count);
            int index = localMinIndices[rand];
            laserCountList[index]++;
            remainingLasers--;
        }

        // The last level's count is kept for the next entry's first-level rule.
        previousLaserCount = laserCountList[laserCountList.Count - 1];
        return laserCountList;
    }

    private List<int> CalculateSpikes(int totalSpikes, int maxSpikes, int totalLevels)
    {
        if (maxSpikes > 10)
        {
            // Returns null without building a list when the per-level cap is over 10.
            Debug.LogError("Max spikes should not increase 10");
            return null;
        }

        List<int> spikeCountList = new List<int>();

        int randomSpikes = 0;
        int remainingSpikes = totalSpikes;
        int levelMaxSpike = maxSpikes;

        for (int i = 0; i < totalLevels; i++)
        {
            // Each level draws 0 to min(cap, remaining) spikes.
            randomSpikes = Random.Range(0, Mathf.Min(levelMaxSpike, remainingSpikes) + 1);
            spikeCountList.Add(randomSpikes);

            remainingSpikes = Mathf.Clamp(remainingSpikes - randomSpikes, 0, remainingSpikes);

            // Once fewer spikes remain than maxSpikes, the cap becomes the remainder: with max 4
            // and 3 left, the next level draws at most 3.
            if (remainingSpikes < maxSpikes)
            {
                levelMaxSpike = remainingSpikes;
            }
        }

        while (remainingSpikes != 0)
        {
            // Leftover spikes go to a random level among those with the fewest spikes. A draw of 0
            // adds nothing, and the loop repeats until all are placed.
            List<int> localMinIndices = spikeCountList
            .Select((list, index) => new { list, index })
            .Where(t => t.list == spikeCountList.Min())
            .Select(t => t.index)
            .ToList();

            int rand = Random.Range(0, localMinIndices.Count);
            int index = localMinIndices[rand];

            // The top-up keeps the level at or under maxSpikes: max 4, level at 1 and 5 remaining
            // allows 0 to 3 more.
            int currentMax = maxSpikes - spikeCountList[index];
            currentMax = (currentMax < remainingSpikes) ? currentMax : remainingSpikes;
            int randomValue = Random.Range(0,currentMax+1);
            spikeCountList[index] += randomValue;
            remainingSpikes -= randomValue;
        }

        return spikeCountList;
    }

    private List<int> CalculateFloors(int minTiles, int totalLevels)
    {
        List<int> floorCountList = new List<int>();
        for (int i = 0; i < totalLevels; i++)
        {
            // Draws minTiles to 5 platforms. If the platform JSON has no patterns for that laser,
            // platform and spike mix, the count steps up one at a time until one has patterns.
            int floorCount = UnityEngine.Random.Range(minTiles, 6);
            string laserString = "Laser_" + laserCountList[i];
            string spikeString = "Spike_" + spikeCountList[i];
            int count = platformJSONNode[laserString]["Platform_" + floorCount]
            [spikeString].Count;

            while (count == 0)
            {
                floorCount++;
                count = platformJSONNode[laserString]["Platform_" + floorCount.ToString()]
                [spikeString].Count;
            }

            floorCountList.Add(floorCount);
        }

        return floorCountList;
    }

    private string GetKey(int laserCount, int spikeCount, int floorCount)
    {
        int i = 0;
        string laserString = "Laser_" + laserCount;
        string spikeString = "Spike_" + spikeCount;
        string platformString = "Platform_" + floorCount;

        List<string> keysForSpawn = new List<string>();

        // Candidate keys are every entry listed under Laser_n, Platform_n, Spike_n in the platform
        // JSON.
        for (i = 0; i < platformJSONNode[laserString][platformString]
            [spikeString].Count; i++)
        {
            keysForSpawn.Add((string)(platformJSONNode[laserString][platformString]
            [spikeString][i]));
        }
        
        if (previousKey != string.Empty)
        {
            // The previous pattern's "FailSafe" value names an array in
            // NJPlatformManager.failSafeNode; any candidate listed there is dropped.
            JSONArray failsafeKeys = NJPlatformManager.Instance.failSafeNode[patternJSONNode[previousKey]["FailSafe"].Value].AsArray;

            if (failsafeKeys != null)
            {
                for (i = 0; i < failsafeKeys.Count; i++)
                {
                    if (keysForSpawn.Contains((string)(failsafeKeys[i])))
                    {
                        keysForSpawn.Remove((string)(failsafeKeys[i]));
                    }
                }
            }
        }

        string a = "[";
        for (i = 0; i < keysForSpawn.Count; i++)
        {
            a = a + keysForSpawn[i] + ",";
        }
        a = a + "]";

        if (keysForSpawn.Count == 0)
        {
            // Logs the lookup path and raw list when no candidate is left.
            Debug.Log("Previous Key : " + previousKey);
            Debug.Log("Count : " + platformJSONNode[laserString][platformString][spikeString].Count);
            Debug.Log("Key : " + laserString + platformString + spikeString);
            Debug.Log("Keys : " + platformJSONNode[laserString][platformString][spikeString].ToString());
            Debug.LogError(currentIndex + " Out of patterns to select");
        }

        // Picks a candidate uniformly and stores it as previousKey for the next call's fail-safe
        // check; currentIndex counts calls for the log.
        string f = keysForSpawn[Random.Range(0, keysForSpawn.Count)];
        previousKey = f;
        currentIndex++;
        return f;
    }

    public void AddRotatingPlatforms(List<RotatingPlatformData> positions)
    {
        for (int i=0;i<positions.Count;i++)
        {
            // Inserts follow list order, and each insert shifts later keys right, so each position
            // refers to the list after the earlier inserts. The "Rotating_difficulty_index" key is
            // decoded by RotatingPlatformSpawner.GetRotatingPlatform.
            keys.Insert(positions[i].position, "Rotating_" + positions[i].difficulty + "_" + positions[i].index);
        }
    }


    private void ReArrangeDifficulty(List<int> laserCountList, List<int> spikeCountList)
    {
        int maxLaserCount = laserCountList.Max();
        if(maxLaserCount!=2)
        {
            return;
        }

        List<int> maxLaserIndex = laserCountList
           .Select((list, index) => new { list, index })
           .Where(t => t.list == laserCountList.Min())
           .Select(t => t.index)
           .ToList();

        List<int> minSpikeCountList = new List<int>(spikeCountList);

        for (int i = 0; i < maxLaserIndex.Count; i++)
        {
            int minSpikeCount = minSpikeCountList.Min();
            minSpikeCountList.Remove(minSpikeCount);

        }
    }
}
