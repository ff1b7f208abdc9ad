/*
 * Parses the rotating platform JSON as an array of per-difficulty arrays. For each session
 * rotating-levels entry it picks NumRotatingLevels distinct slots in the entry's range, each with
 * a random difficulty and entry index. Slots are kept in terms of the key list after earlier
 * rotating inserts, so PlatformSpawner.AddRotatingPlatforms can insert them in order.
 * GetRotatingPlatform turns a rotating key back into its JSON node.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using System.Linq;

public class RotatingPlatformSpawner
{
    public List<RotatingPlatformData> positions;
    public JSONArray rotatingPlatformsArray;
    /// <summary>
    /// Rotating levels chosen so far; it is added to later entries' ranges because each one
    /// inserted pushes the later normal levels back by one.
    /// </summary>
    private int rotatingLevelCount;

    public RotatingPlatformSpawner(TextAsset rotatingPlatformsTextAsset)
    {
        positions = new List<RotatingPlatformData>();
        rotatingPlatformsArray = JSON.Parse(rotatingPlatformsTextAsset.text).AsArray;
        var sessionInfo = Session.Instance.GetSessionInfo<BHSessionInfo>();

        for (int i = 0; i < sessionInfo.RotatingLevelsTableEntries.Length; i++)
        {
            List<int> availablePositions = new List<int>();

            int startLevel = sessionInfo.RotatingLevelsTableEntries[i].StartLevel + rotatingLevelCount;
            int endLevel = sessionInfo.RotatingLevelsTableEntries[i].EndLevel + rotatingLevelCount;
            int numRotatingLevels = sessionInfo.RotatingLevelsTableEntries[i].NumRotatingLevels;
            int minDifficulty = sessionInfo.RotatingLevelsTableEntries[i].DifficultyRangeStart;
            int maxDifficulty = sessionInfo.RotatingLevelsTableEntries[i].DifficultyRangeEnd;

            // Turns the 1-based inclusive level range into 0-based slots: levels 1 to 10 become
            // slots 0 to 9.
            for (int j = startLevel-1; j < endLevel; j++)
            {
                availablePositions.Add(j);
            }

            for (int j = 0; j != numRotatingLevels; j++)
            {
                int randomPosition = Random.Range(0, availablePositions.Count);

                RotatingPlatformData rpd;
                rpd = new RotatingPlatformData();
                rpd.position = availablePositions[randomPosition];
                // The 1-based difficulty range becomes a 0-based array index: range 2 to 4 draws
                // 1, 2 or 3.
                rpd.difficulty = Random.Range(minDifficulty -1, maxDifficulty);
                rpd.index = Random.Range(0, rotatingPlatformsArray[rpd.difficulty].Count);

                positions.Add(rpd);
                availablePositions.RemoveAt(randomPosition);

                // After a slot is used, the later slots shift up by one. From [0,1,2,3], taking
                // slot 1 leaves [0,3,4], so slot 2, right after the new entry, is no longer
                // offered.
                for (int index = randomPosition; index < availablePositions.Count; index++)
                {
                    availablePositions[index]++;
                }

                rotatingLevelCount++;
            }

        }
    }

    public JSONNode GetRotatingPlatform(string key)
    {
        // "Rotating_2_5" becomes "2_5" and is split at the first underscore into difficulty 2 and
        // entry 5, returning rotatingPlatformsArray[2][5].
        key = key.Replace("Rotating_", string.Empty);
        int separator = key.IndexOf('_');
        int difficulty = int.Parse(key.Substring(0,separator));
        int entryIndex = int.Parse(key.Substring(separator+1, key.Length-separator-1));

        return rotatingPlatformsArray[difficulty][entryIndex];
    }
}
