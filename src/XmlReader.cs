/*
 * Builds a level from a TextAsset. SetLevel maps the 1-based level to a 0-based index; ParsingXML
 * tokenizes that level's XML by hand and asks _levelHandler to create each obstacle and attach
 * movement data; UpdateLevelData then turns power-up percentages into obstacle-count thresholds,
 * and PowerUpStatus may pick a power-up. Parsing state (current tag, last attribute name,
 * collected values, mPooledObject) is updated token by token, so each behaviour element applies to
 * the object made by the most recent Transform element. pPowerUpIndex walks the current level's
 * thresholds and is reset by SetLevel.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

public class XmlReader : MonoBehaviour {

    public LevelHandler _levelHandler;

    private string msName;
    private int miType;
    private int miSectionID;
    private int miLevel;
    private int miStage;
    private float mfPosX;
    private float mfPosY;
    private float mfPosZ;
    private string msCollider;
    private string msTrigger;

    private string msPowerUpActive;
    private string msPowerUpID;
    private string msLifeHitCount;

    public int levelNum;
    public TextAsset[] xmlDefinition;
    private string readText;

    /// <summary>
    /// Stack of open element names, pushed on each opening tag and popped on a closing tag or at
    /// the end of a self-closing element.
    /// </summary>
    System.Collections.ArrayList tagList = new System.Collections.ArrayList();
    /// <summary>
    /// Attribute names and values of the current element in document order, cleared at each opening
    /// tag and after each self-closing element; values are read by position, not by name.
    /// </summary>
    System.Collections.ArrayList attributesList = new System.Collections.ArrayList();
    System.Collections.ArrayList valueList = new System.Collections.ArrayList();

    public LevelMag _LevelMag;
    public ePowerUpType _ePowerUpType;
    /// <summary>
    /// Index of the next threshold in PowerUpHandler.mInstance._PowerUpPoint that PowerUpStatus
    /// checks.
    /// </summary>
    private int pPowerUpIndex;

    private float mTime;
    private float _TimeInterval = 1f;

    void Start() {
        Application.targetFrameRate = 50;

        // Zero means no level has been chosen, so the inspector's levelNum is used and stored for
        // later reads.
        if (CommonClass._LevelSelectedButton == 0) {
            CommonClass._LevelSelectedButton = levelNum;
        }

        SetLevel(CommonClass._LevelSelectedButton);
    }

    public void SetLevel(int leveNum) {
        // Levels are 1-based: level 3 reads xmlDefinition[2] and _PowerUP[2]. Parsing runs before
        // UpdateLevelData so the pattern's children exist when PowerUpStatus counts them.
        pPowerUpIndex = 0;
        ParsingXML(leveNum - 1);
        UpdateLevelData(leveNum - 1);
        DALVORIXLevelHandler.mInstance._CurrentLevel = leveNum;
    }

    public void UpdateLevelData(int pValue) {

        foreach (Transform tChild in _LevelMag._CurPattern) {
        }

        // Chosen level's percentage list becomes the threshold list that PowerUpStatus indexes
        // with pPowerUpIndex.
        PowerUpHandler.mInstance._PowerUpPoint = PowerUpHandler.mInstance._PowerUP[pValue]._PowerUpPercentage;

        for (int i = 0; i < PowerUpHandler.mInstance._PowerUP.Length; i++) {
            for (int j = 0; j < PowerUpHandler.mInstance._PowerUP[i]._PowerUpPercentage.Count; j++) {
                // Turns each percentage into an obstacle count, e.g. 25 with 40 obstacles gives 25
                // * 40 / 100 = 10. ValueReset is set true right after, so the lists are not scaled
                // again while it stays true.
                if(!MPScoreManagement.ValueReset)
                    PowerUpHandler.mInstance._PowerUP[i]._PowerUpPercentage[j] = PowerUpHandler.mInstance._PowerUP[i]._PowerUpPercentage[j] * PowerUpHandler.mInstance._PowerUP[i]._TotalObsticles / 100;
            }
        }

        MPScoreManagement.ValueReset = true;

        PowerUpStatus();

        pValue = 0;

    }

    public bool PowerUpStatus() {
        // Level comes from CommonClass, not from the SetLevel argument; it is 1-based, so the
        // index is levelNum - 1.
        levelNum = CommonClass._LevelSelectedButton;
        DALVORIXLevelHandler.mInstance._CurrentLevel = levelNum;
        // With no power-up details left for the level, nothing is chosen.
        if (PowerUpHandler.mInstance._PowerUP[levelNum - 1]._PowerUpDetails.Count > 0) {
            // A power-up is granted once the pattern's child count drops below the current
            // threshold: with thresholds 10 then 5, 8 children returns true and moves on to 5, and
            // the next true needs fewer than 5.
            if (PowerUpHandler.mInstance.CountChildren(_LevelMag._CurPattern.gameObject) < PowerUpHandler.mInstance._PowerUpPoint[pPowerUpIndex]) {
                int randValue = Random.Range(0, PowerUpHandler.mInstance._PowerUP[levelNum - 1]._PowerUpDetails.Count);
                _ePowerUpType = PowerUpHandler.mInstance._PowerUP[levelNum - 1]._PowerUpDetails[randValue]._ePowerUpType;
                // Removing the pick keeps that entry from being chosen again.
                PowerUpHandler.mInstance._PowerUP[levelNum - 1]._PowerUpDetails.RemoveAt(randValue);
                // pPowerUpIndex must stay within the threshold list's length for later calls.
                pPowerUpIndex++;
                return true;
            }
            else
                return false;
        }
        else 
            return false;
    }

    bool CheckIsBool(string state) {
        // Match is exact and case-sensitive: only "True" gives true, while "true" or "1" give
        // false.
        if (state == "True") {
            return true;
        }
        return false;
    }

    public void ParsingXML(int leveNum) {
        // leveNum here is already 0-based.
        readText = xmlDefinition[leveNum].text;
        string tagParser = null;
        string attributeParser = null;
        string valueParser = null;
        readText.Trim();
        // Collapses runs of spaces to one, so attribute boundaries are single spaces before
        // splitting.
        while (readText.Contains("  ")) {
            readText = readText.Replace("  ", " ");
        }
        // Normalizes markup so tags start directly with '<', a self-closing '/' after a quoted
        // value becomes its own token, and '=' has no spaces around it; e.g. Speed = "2"/> becomes
        // Speed="2" />.
        readText = readText.Replace("< ", "<");
        readText = readText.Replace("\"/", "\" /");
        readText = readText.Replace(" = ", "=");
        readText = readText.Replace("= ", "=");
        readText = readText.Replace(" =", "=");

        // Tabs are removed rather than turned into spaces, so indented lines still begin with '<'.
        readText = readText.Replace("\t", string.Empty);

        // Splitting on '=' separates each attribute name from its quoted value and '>' strips tag
        // ends: <Rotate Angle="90" /> yields "<Rotate", "Angle", "\"90\"", "/" and an empty token.
        string[] mainParser = readText.Split(new char[] { ' ', '=', '>', '\n' });
        // Object made by the latest Transform element; behaviour elements attach to it, and it
        // stays null if none came first.
        GameObject mPooledObject = null;

        foreach (string tElement in mainParser) {
            // Empty tokens from adjacent separators are skipped.
            if (tElement != string.Empty && tElement != null) {

                // Opening tag: a new element starts, so its name becomes the current tag and
                // earlier attributes and values are dropped.
                if (tElement.IndexOf("<") != -1 && tElement.IndexOf("/") == -1) {

                    tagParser = tElement.Replace("<", string.Empty);
                    tagList.Add(tagParser);
                    valueList.Clear();
                    attributesList.Clear();

                }

                // Closing tag such as "</Level" pops the stack; its '>' was already removed by the
                // split.
                if (tElement.IndexOf("<") != -1 && tElement.IndexOf("/") != -1) {
                    tagParser = tElement.Replace("</", string.Empty);
                    tagList.RemoveAt(tagList.Count - 1);
                }
                else if (tElement.IndexOf("<") == -1 && tElement.IndexOf("\"") == -1 && tElement.IndexOf("/") == -1) {
                    attributeParser = tElement;
                    attributesList.Add(attributeParser);
                }
                else if (tElement.IndexOf("/") != -1) {
                    valueParser = tElement.Replace("/", string.Empty);
                    valueParser = valueParser.Replace("\"", string.Empty);
                    valueList.Add(valueParser);
                    if (tagParser == "Transform") {
                        Vector3 pos = Vector3.zero;
                        Vector3 rot = Vector3.zero;
                        Vector3 scale = Vector3.zero;
                        // Transform expects nine values in order: position x, y, z, rotation x, y,
                        // z, scale x, y, z, parsed with the invariant culture so '.' is the
                        // decimal point; miType, miSectionID and msName come from the enclosing
                        // element's attributes.
                        pos.x = (float.Parse(valueList[0].ToString(), CultureInfo.InvariantCulture));
                        pos.y = (float.Parse(valueList[1].ToString(), CultureInfo.InvariantCulture));
                        pos.z = (float.Parse(valueList[2].ToString(), CultureInfo.InvariantCulture));
                        rot.x = (float.Parse(valueList[3].ToString(), CultureInfo.InvariantCulture));
                        rot.y = (float.Parse(valueList[4].ToString(), CultureInfo.InvariantCulture));
                        rot.z = (float.Parse(valueList[5].ToString(), CultureInfo.InvariantCulture));
                        scale.x = (float.Parse(valueList[6].ToString(), CultureInfo.InvariantCulture));
                        scale.y = (float.Parse(valueList[7].ToString(), CultureInfo.InvariantCulture));
                        scale.z = (float.Parse(valueList[8].ToString(), CultureInfo.InvariantCulture));
                        mPooledObject = _levelHandler.CreateStaticObstacle(miType, miSectionID, msName, pos, rot, scale);
                    }
                    else if (tagParser == "CollisionData") { }
                    else if (tagParser == "RotationalData") {
                        Vector3 pos = Vector3.zero;
                        // Value 0 is not read; 1 to 3 give the pivot, 4 the start angle, 5 the
                        // speed and 6 the reverse flag.
                        pos.x = float.Parse(valueList[1].ToString(), CultureInfo.InvariantCulture);
                        pos.y = float.Parse(valueList[2].ToString(), CultureInfo.InvariantCulture);
                        pos.z = float.Parse(valueList[3].ToString(), CultureInfo.InvariantCulture);
                        float tfStartAngle = float.Parse(valueList[4].ToString(), CultureInfo.InvariantCulture);
                        float tfSpeed = float.Parse(valueList[5].ToString(), CultureInfo.InvariantCulture);
                        bool tbRerverseMove = CheckIsBool(valueList[6].ToString());

                        _levelHandler.SetRotateAround(mPooledObject, pos, tfStartAngle, tfSpeed, tbRerverseMove);

                    }
                    else if (tagParser == "Customdata") {
                        // Value 1 is a power-up id or the literal none; value 3 is a static id,
                        // where 0 means no link is made.
                        if (valueList[1].ToString() != "none") {
                            int tiPowerUpID = int.Parse(valueList[1].ToString());

                            _levelHandler.SetPowerUpID(mPooledObject, tiPowerUpID);
                        }

                        int tiStaticId = int.Parse(valueList[3].ToString());

                        if (tiStaticId != 0) {
                            _levelHandler.SetStaticObject(mPooledObject, tiStaticId);
                        }
                    }
                    else if (tagParser == "RotateDelayStop") {
                        float tfAngle = float.Parse(valueList[0].ToString(), CultureInfo.InvariantCulture);
                        float tfSpeed = float.Parse(valueList[1].ToString(), CultureInfo.InvariantCulture);
                        bool tbReverseMove = CheckIsBool(valueList[2].ToString());
                        float tfDelay = float.Parse(valueList[3].ToString(), CultureInfo.InvariantCulture);

                        _levelHandler.SetRotateDelayStop(mPooledObject, tfAngle, tfSpeed, tbReverseMove, tfDelay);

                    }
                    else if (tagParser == "LinerMovement") {
                        // Values 0 to 4 are settings, 5 is the waypoint count, and waypoints
                        // follow as x, y, z triples from index 6, since l is incremented before
                        // each read: a count of 2 reads indices 6 to 8 and 9 to 11.
                        float tfSpeed = float.Parse(valueList[0].ToString(), CultureInfo.InvariantCulture);
                        int tiCurve = int.Parse(valueList[1].ToString());
                        bool tbStartFromInitialPos = CheckIsBool(valueList[2].ToString());
                        bool tbPingPong = CheckIsBool(valueList[3].ToString());
                        bool tbLoop = CheckIsBool(valueList[4].ToString());
                        int tiWayPoint = int.Parse(valueList[5].ToString());
                        Vector3[] tWayPoints = new Vector3[tiWayPoint];
                        int l = 5;
                        for (int i = 0; i < tiWayPoint; i++) {
                            ++l;
                            float x = float.Parse(valueList[l].ToString(), CultureInfo.InvariantCulture);
                            ++l;
                            float y = float.Parse(valueList[l].ToString(), CultureInfo.InvariantCulture);
                            ++l;
                            float z = float.Parse(valueList[l].ToString(), CultureInfo.InvariantCulture);
                            tWayPoints[i] = new Vector3(x, y, z);
                        }
                        _levelHandler.SetLinerMove(mPooledObject, tWayPoints, tfSpeed, tiCurve, tbStartFromInitialPos, tbPingPong, tbLoop);
                    }
                    else if (tagParser == "MoveHalfAngle") {
                        float tfInitialAngle = float.Parse(valueList[0].ToString(), CultureInfo.InvariantCulture);
                        float tfSpeed = float.Parse(valueList[1].ToString(), CultureInfo.InvariantCulture);
                        float tfPauseAtStart = float.Parse(valueList[2].ToString(), CultureInfo.InvariantCulture);
                        float tfPauseAtHalfAngle = float.Parse(valueList[3].ToString(), CultureInfo.InvariantCulture);
                        float tfPauseAtEndAngle = float.Parse(valueList[4].ToString(), CultureInfo.InvariantCulture);
                        bool tbPingPong = CheckIsBool(valueList[5].ToString());
                        bool tbLoop = CheckIsBool(valueList[6].ToString());
                        _levelHandler.SetMoveHalfAngle(mPooledObject, tfInitialAngle, tfSpeed, tfPauseAtStart, tfPauseAtHalfAngle, tfPauseAtEndAngle, tbPingPong, tbLoop);
                    }
                    else if (tagParser == "SecondaryRotateAround") {
                        float tfAngle = float.Parse(valueList[0].ToString(), CultureInfo.InvariantCulture);
                        float tfSpeed = float.Parse(valueList[1].ToString(), CultureInfo.InvariantCulture);

                        _levelHandler.SetSecondaryRotateAround(mPooledObject, tfAngle, tfSpeed);

                    }
                    else if (tagParser == "PingPong") {
                        float tfErrorZone = float.Parse(valueList[0].ToString(), CultureInfo.InvariantCulture);
                        float tfSpeed = float.Parse(valueList[1].ToString(), CultureInfo.InvariantCulture);
                        float tfTimeDelay = float.Parse(valueList[2].ToString(), CultureInfo.InvariantCulture);

                        _levelHandler.SetPingPong(mPooledObject, tfErrorZone, tfSpeed, tfTimeDelay);

                    }
                    else if (tagParser == "SmoothMove") {
                        float tfErrorZone = float.Parse(valueList[0].ToString(), CultureInfo.InvariantCulture);
                        float tfSpeed = float.Parse(valueList[1].ToString(), CultureInfo.InvariantCulture);
                        float tfTimeDelay = float.Parse(valueList[2].ToString(), CultureInfo.InvariantCulture);
                        bool tbAutoMoveX = CheckIsBool(valueList[3].ToString());
                        bool tbAutoMoveY = CheckIsBool(valueList[4].ToString());
                        bool tbAutoMoveZ = CheckIsBool(valueList[5].ToString());

                        _levelHandler.SetSmoothMove(mPooledObject, tfErrorZone, tfSpeed, tfTimeDelay, tbAutoMoveX, tbAutoMoveY, tbAutoMoveZ);

                    } 
                    else if (tagParser == "PositionSamePlace") {
                        float tfX = float.Parse(valueList[0].ToString(), CultureInfo.InvariantCulture);
                        float tfY = float.Parse(valueList[1].ToString(), CultureInfo.InvariantCulture);

                        _levelHandler.SetPosSamePlace(mPooledObject, tfX, tfY);

                    }
                    else if (tagParser == "Rotate") {
                        float tfAngle = float.Parse(valueList[0].ToString(), CultureInfo.InvariantCulture);
                        _levelHandler.SetRotate(mPooledObject, tfAngle);
                    }
                    else if (tagParser == "StaticDestroy") {
                        bool tbIsGrandchildToPattern = CheckIsBool(valueList[0].ToString());
                        int tiId = int.Parse(valueList[1].ToString());

                        _levelHandler.SetStaticDestroy(mPooledObject, tbIsGrandchildToPattern, tiId);
                    }
                    else if (tagParser == "BezierCurves") {
                        // Value 0 is the waypoint count, value 1 is skipped, and triples start at
                        // index 2, so 3 waypoints read indices 2 to 10.
                        int tiLengthWayPointsArr = int.Parse(valueList[0].ToString());
                        Vector3[] tWayPoints = new Vector3[tiLengthWayPointsArr];
                        int l = 1;
                        for (int i = 0; i < tiLengthWayPointsArr; i++) {
                            ++l;
                            float x = float.Parse(valueList[l].ToString(), CultureInfo.InvariantCulture);
                            ++l;
                            float y = float.Parse(valueList[l].ToString(), CultureInfo.InvariantCulture);
                            ++l;
                            float z = float.Parse(valueList[l].ToString(), CultureInfo.InvariantCulture);
                            tWayPoints[i] = new Vector3(x, y, z);
                        }
                        _levelHandler.SetBugFly(mPooledObject, tWayPoints);
                    }
                    // Clearing here lets the next self-closing element start with empty lists, and
                    // the pop matches the push made by this element's opening token.
                    valueList.Clear();
                    attributesList.Clear();
                    tagList.RemoveAt(tagList.Count - 1);
                }
                else if (tElement.IndexOf("\"") != -1) {
                    valueParser = tElement.Replace("\"", string.Empty);
                    valueList.Add(valueParser);
                    if (attributeParser == "Name") {
                        msName = valueList[0].ToString();
                    }
                    if (attributeParser == "Type") {
                        int.TryParse(valueList[1].ToString(), out miType);
                    }
                    if (attributeParser == "SectionID") {
                        int.TryParse(valueList[2].ToString(), out miSectionID);
                    }
                }
            }
        }
        // Runs once, after every token has been handled.
        _levelHandler.ClearStatic();
    }
}
