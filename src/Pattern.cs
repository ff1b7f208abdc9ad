/*
 * Stores a pattern's section number, default 1, and whether the pattern counts as complete,
 * default true, read and written through plain getter and setter methods.
 */
using UnityEngine;

public class Pattern : MonoBehaviour {

    public int _SectionID = 1;
    public bool PatternCompletes = true;

    public int WhichSection()
    {
        return _SectionID;
    }
    public void SetSectionID(int IdNum)
    {
        _SectionID = IdNum;
    }
    public void SetPatterComplete(bool state)
    {
        PatternCompletes = state;
    }
    
    public bool GetPatterComplete()
    {
        return PatternCompletes;
    }

}
