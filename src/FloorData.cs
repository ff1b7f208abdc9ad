/*
 * Serializable holder for one floor's spawn flags, power-up pool references and digit sprites.
 * Each constructed instance overwrites the static Instance. GetScoreText turns a numeric string
 * into one sprite per digit.
 */
using UnityEngine;

[System.Serializable]
public class FloorData
{
    public static FloorData Instance;

    [HideInInspector]
    public float position;
    [HideInInspector]
    public bool spawnShield;
    [HideInInspector]
    public bool spawnBooster;
    [HideInInspector]
    public bool canBlink;
    [HideInInspector]
    public bool canMoveTiles;
    [HideInInspector]
    public bool canMoveSpikes;

    public int shieldIndex;
    public int boostIndex;

    public GameObject textObj;
    public Transform shield_pool;
    public Transform boost_pool;
    public Sprite[] numSprites;

    public FloorData()
    {
        Instance = this;
    }

    public Sprite[] GetScoreText(string str)
    {
        int i;

        // Returns null when str does not parse as an int. Otherwise each character's digit indexes
        // numSprites, so "405" yields numSprites[4], [0], [5]; numSprites needs entries for digits
        // 0 to 9 in order.
        if(!int.TryParse(str, out i))
        {
            return null;
        }

        Sprite[] arr = new Sprite[str.Length];

        for(int j=0;j<str.Length;j++)
        {
            arr[j] = numSprites[int.Parse(str[j].ToString())];
        }

        return arr;
    }
}
