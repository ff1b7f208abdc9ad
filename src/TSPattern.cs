/*
 * Controls one pattern of child cubes: it picks a rotation and spawn offset that keep every cube's
 * rounded x and z within -2..2, splits the cubes into physics bodies along joints between adjacent
 * cubes, and tweens the pattern along y. SetPosition must run first, because it fills _cubes,
 * which the fitting, base-cube and joint code all read, and it sets lowestCube and parentSetPos,
 * which Fall uses. Placement tries rotations with the root at the world origin, adds spawn-manager
 * offsets, and measures fall distance against TSGameManager raycast transforms in matching rounded
 * x,z columns. InitJoints and UpdateJoints hand their joints to SetColliders, which groups them
 * into bodies and reparents the cubes under rigidbody children. A fall ends either by marking the
 * pattern placed and notifying the puzzle manager, or by passing it to the raycast manager and
 * reparenting it under the patterns root.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TSPattern : MonoBehaviour
{
    /// <summary>
    /// Cube with the smallest world y after placement; while falling at a speed other than
    /// dropSpeed, Fall compares its height with parentSetPos on every tween update.
    /// </summary>
    private Transform lowestCube = null;
    /// <summary>
    /// Joints between adjacent cubes; SetColliders removes every entry while grouping, so the list
    /// holds joints only from building until grouping.
    /// </summary>
    private List<Joint> joints;

    public int value;
    public Transform cubesParent;
    public Transform rigidbodies;
    /// <summary>
    /// Pool of collider transforms assigned to joints by index; joints past its length get no
    /// collider.
    /// </summary>
    public Transform[] colliders;

    /// <summary>
    /// World height that lowestCube must drop below to start SetParent during a fall that is not at
    /// dropSpeed.
    /// </summary>
    private float parentSetPos = 0;
    /// <summary>
    /// Set when a fall ends with zero distance; after that Fall returns at once.
    /// </summary>
    private bool isPlaced = false;
    /// <summary>
    /// Set by SetParent once the pattern is reparented, which stops the tween update from starting
    /// SetParent again.
    /// </summary>
    private bool isLocked = false;

    /// <summary>
    /// Euler rotations tried by best and perfect placement; random placement does not use them.
    /// </summary>
    public Vector3[] possibeRotations;

    /// <summary>
    /// Connected joint groups built by SetColliders; body i is matched to child i of rigidbodies.
    /// </summary>
    private List<JointBodies> jointBodies;
    public List<Transform> _cubes;


    public bool SetPosition(PositionType pType)
    {
        // Only direct children of cubesParent are collected; this must precede placement because
        // isFitting reads _cubes.
        _cubes = new List<Transform>();
        foreach (Transform _cube in cubesParent)
            _cubes.Add(_cube);

        name = "Pattern" + TSPuzzleManager.Instance.patternCount;

        bool canPlace = false;

        switch (pType)
        {
            case PositionType.Random:
                canPlace = SetRandomFit();
                break;
            case PositionType.Best:
                canPlace = SetBestFit();
                break;
            case PositionType.Perfect:
                canPlace = SetPerfectFit();
                break;
        }


        // Runs after placement so the cube positions already reflect the chosen rotation and spawn
        // point.
        SetLowestCube();

        // Example: currentHeight 3 gives (3 + 2) * 2 = 10.
        parentSetPos = (TSPuzzleManager.Instance.currentHeight + 2) * 2;

        // False means no tried rotation and offset kept every cube within -2..2, and the transform
        // stays as the last attempt left it.
        return canPlace;
    }

    /// <summary>
    /// Linear scan where a tie keeps the earlier cube; it expects at least one cube.
    /// </summary>
    void SetLowestCube()
    {
        lowestCube = _cubes[0];
        for (int i = 1; i < _cubes.Count; i++)
        {
            if (_cubes[i].position.y < lowestCube.position.y)
                lowestCube = _cubes[i];
        }
    }

    private bool SetRandomFit()
    {
        // Integer Random.Range excludes its maximum, so each axis gets 0, 90 or 180 degrees and
        // never 270.
        Vector3 eulerAngle = new Vector3(Random.Range(0, 3) * 90, Random.Range(0, 3) * 90, Random.Range(0, 3) * 90);

        List<Vector3> possiblePositions = GetPossiblePositions(eulerAngle);

        if (possiblePositions == null)
            return false;

        // Any fitting offset may be chosen here; unlike best and perfect placement, the fall
        // distance is not checked.
        Vector3 pos = possiblePositions[Random.Range(0, possiblePositions.Count)];
        // Spawn height replaces y, so only x and z come from the candidate.
        transform.position = new Vector3(pos.x, TSPuzzleManager.Instance.currentSpawnHeight, pos.z);
        transform.eulerAngles = eulerAngle;
        return true;
    }



    private bool SetBestFit()
    {
        List<PosData> posDatas = GetPosData();

        if (posDatas == null)
        {
            return false;
        }

        // Picks one of the usable rotations uniformly; each already carries its deepest-falling
        // position.
        int index = Random.Range(0, posDatas.Count);
        Vector3 _pos = posDatas[index].fallData.position;

        transform.position = new Vector3(_pos.x, TSPuzzleManager.Instance.currentSpawnHeight, _pos.z);
        transform.eulerAngles = posDatas[index].eulerAngles;
        return true;
    }


    private bool SetPerfectFit()
    {
        List<PosData> posDatas = GetPosData();

        if (posDatas == null)
        {
            return false;
        }

        // The largest fall distance across rotations wins, and the strict comparison keeps the
        // first one on ties, so distances 4, 6, 6 select index 1.
        int index = 0;

        for (int i = 0; i < posDatas.Count; i++)
        {
            if (posDatas[i].fallData.distance > posDatas[index].fallData.distance)
                index = i;
        }

        Vector3 _pos = posDatas[index].fallData.position;

        transform.position = new Vector3(_pos.x, TSPuzzleManager.Instance.currentSpawnHeight, _pos.z);
        transform.eulerAngles = posDatas[index].eulerAngles;
        return true;
    }







    /// <summary>
    /// For each rotation, keeps the deepest evenly landing position; returns null when no rotation
    /// has one.
    /// </summary>
    List<PosData> GetPosData()
    {
        List<PosData> posDatas = new List<PosData>();

        for (int i = 0; i < possibeRotations.Length; i++)
        {
            Vector3 eulerAngle = possibeRotations[i];

            FallData possiblePositions = GetPerfectPositions(eulerAngle);

            if (possiblePositions != null)
            {
                PosData posData = new PosData();
                posData.fallData = possiblePositions;
                // transform.eulerAngles still holds the rotation that GetPerfectPositions just
                // applied.
                posData.eulerAngles = transform.eulerAngles;
                posDatas.Add(posData);
            }
        }

        if (posDatas.Count == 0)
            return null;

        return posDatas;
    }

    /// <summary>
    /// Leaves the transform rotated and placed at the last tested candidate; the callers set the
    /// final position afterwards.
    /// </summary>
    private FallData GetPerfectPositions(Vector3 eulerAngle)
    {
        transform.eulerAngles = eulerAngle;

        List<Vector3> possiblePositions = GetPossiblePositions(eulerAngle);

        if (possiblePositions == null)
            return null;

        List<FallData> fallData = new List<FallData>();

        transform.position = Vector3.zero;

        for (int i = 0; i < possiblePositions.Count; i++)
        {
            Vector3 pos = possiblePositions[i];
            // Each candidate is placed for real at spawn height, because GetPatternDistance reads
            // live cube positions.
            transform.position = new Vector3(pos.x, TSPuzzleManager.Instance.currentSpawnHeight, pos.z);
            int distance = GetPatternDistance();

            // Uneven gaps return -1 and zero means no fall, so only positive distances are kept.
            if (distance > 0)
            {
                FallData fData = new FallData();
                fData.distance = distance;
                fData.position = pos;
                fallData.Add(fData);
            }
        }

        if (fallData.Count == 0)
            return null;

        // The deepest fall wins, and the first one is kept on ties.
        int index = 0;
        for (int i = 0; i < fallData.Count; i++)
        {
            if (fallData[i].distance > fallData[index].distance)
                index = i;
        }

        return fallData[index];
    }

    /// <summary>
    /// The root sits at the origin, so each returned position equals the spawn-manager offset
    /// itself.
    /// </summary>
    private List<Vector3> GetPossiblePositions(Vector3 eulerAngle)
    {
        transform.eulerAngles = eulerAngle;
        transform.position = Vector3.zero;

        List<Vector3> positions = new List<Vector3>();

        for (int j = 0; j < TSSpawnManager.Instance.spawnPos.Length; j++)
        {
            if (isFitting(TSSpawnManager.Instance.spawnPos[j]))
                positions.Add(transform.position + TSSpawnManager.Instance.spawnPos[j]);
        }

        if (positions.Count == 0)
        {
            print("positions null");
            return null;
        }

        return positions;
    }

    /// <summary>
    /// Pairs each base cube with the first raycast transform in its rounded column and records the
    /// rounded vertical gap. It returns that gap only if all recorded gaps match, otherwise -1:
    /// gaps 4 and 4 give 4, while 4 and 2 give -1. A base cube with no matching raycast transform
    /// adds no entry.
    /// </summary>
    private int GetPatternDistance()
    {
        List<Transform> baseCubes = GetBaseCubes();
        List<int> distances = new List<int>();

        foreach (Transform baseCube in baseCubes)
        {
            foreach (Transform raycastTransform in TSGameManager.Instance.Raycast)
            {
                if (comparePos(raycastTransform.position, baseCube.position))
                {
                    distances.Add(Mathf.RoundToInt(baseCube.position.y - raycastTransform.position.y));
                    break;
                }
            }
        }

        bool isSameDistance = true;
        int fDistance = distances[0];

        for (int i = 0; i < distances.Count; i++)
        {
            if (fDistance != distances[i])
            {
                isSameDistance = false;
                break;
            }
        }

        if (!isSameDistance)
            return -1;
        else
            return fDistance;
    }

    /// <summary>
    /// Matches columns only, by rounded x and z; y is ignored.
    /// </summary>
    bool comparePos(Vector3 pos1, Vector3 pos2)
    {
        return (Mathf.RoundToInt(pos1.x) == Mathf.RoundToInt(pos2.x) && Mathf.RoundToInt(pos1.z) == Mathf.RoundToInt(pos2.z));
    }

    /// <summary>
    /// Strictly lower after rounding: 1.4 against 1.6 becomes 1 &lt; 2 and is true.
    /// </summary>
    bool compareHeight(float pos1, float pos2)
    {
        return (Mathf.RoundToInt(pos1) < Mathf.RoundToInt(pos2));
    }

    /// <summary>
    /// Checks the current rotation with the root at the origin: every cube's rounded x and z plus
    /// the offset must lie in -2..2. A cube at x = 2 with offset x = 2 lands on 4 and fails, and
    /// height is not checked.
    /// </summary>
    bool isFitting(Vector3 offset)
    {
        bool fits = true;

        foreach (Transform cube in _cubes)
        {
            Vector3 pos = new Vector3(
                Mathf.RoundToInt(cube.position.x + offset.x),
                0,
                Mathf.RoundToInt(cube.position.z + offset.z));

            if (pos.x > 2 || pos.x < -2 || pos.z > 2 || pos.z < -2)
            {
                fits = false;
                break;
            }
        }

        return fits;
    }

    public void UpdateSpawnPos()
    {
        // Rounded x,z of the root, used to detect a centered pattern.
        Vector3 parentPos = new Vector3(Mathf.Round(transform.position.x), 0, Mathf.Round(transform.position.z));

        // The direction is chosen once, so every step of the loop turns the same way.
        int dir = Random.Range(0, 2) == 0 ? -1 : 1;

        List<Transform> baseCubes = GetBaseCubes();

        //Base Cube 2
        if (baseCubes.Count == 2 && parentPos == Vector3.zero) //Base Cube 2 + rotate center
        {
            // A centered two-column pattern is turned until none of its base-cube columns is
            // listed in noSpawnPos.
            while (IgnoreCenterSpawnPos(baseCubes))
                transform.RotateAround(Vector3.zero, Vector3.up, 90 * dir);
        }
        else
        {
            // Otherwise only the root's rounded position is checked, and each turn about the world
            // origin moves the root to its 90 degree rotated position.
            while (IgnoreSpawnPos())
                transform.RotateAround(Vector3.zero, Vector3.up, 90 * dir);
        }
    }


    /// <summary>
    /// Returns the lowest cube of each rounded x,z column. A lower cube replaces the stored one and
    /// continue rechecks that slot, which now holds the cube itself, so the loop moves on; cubes at
    /// y 0 and 2 in one column keep the y 0 cube.
    /// </summary>
    List<Transform> GetBaseCubes()
    {
        int index = 0;
        List<Transform> baseCubes = new List<Transform>();
        bool isNew = true;

        foreach (Transform cube in _cubes)
        {
            while (index < baseCubes.Count)
            {
                if (comparePos(cube.position, baseCubes[index].position))
                {
                    isNew = false;
                    if (compareHeight(cube.position.y, baseCubes[index].position.y))
                    {
                        baseCubes[index] = cube;
                        continue;
                    }
                }

                index++;
            }

            if (isNew)
                baseCubes.Add(cube);

            isNew = true;
            index = 0;
        }

        return baseCubes;
    }

    /// <summary>
    /// True when the root's rounded x,z equals a noSpawnPos entry exactly.
    /// </summary>
    bool IgnoreSpawnPos()
    {
        Vector3 parentPos = new Vector3(Mathf.Round(transform.position.x), 0, Mathf.Round(transform.position.z));

        for (int i = 0; i < TSSpawnManager.Instance.noSpawnPos.Length; i++)
        {
            if (TSSpawnManager.Instance.noSpawnPos[i] == parentPos)
                return true;
        }

        return false;
    }

    /// <summary>
    /// True as soon as any base cube's rounded column is listed in noSpawnPos.
    /// </summary>
    bool IgnoreCenterSpawnPos(List<Transform> baseCubes)
    {
        int index = 0;
        foreach (Transform baseCube in baseCubes)
        {
            Vector3 pos = new Vector3(Mathf.Round(baseCube.position.x), 0, Mathf.Round(baseCube.position.z));
            for (index = 0; index < TSSpawnManager.Instance.noSpawnPos.Length; index++)
            {
                if (TSSpawnManager.Instance.noSpawnPos[index] == pos)
                    return true;
            }
        }

        return false;
    }
    /// <summary>
    /// Order matters here: each cube's candidates are compared with joints already gathered from
    /// earlier cubes, so a later cube's reversed pair is dropped.
    /// </summary>
    public void InitJoints()
    {
        joints = new List<Joint>();

        foreach (Transform cube1 in _cubes)
        {
            List<Joint> jts = GetPossibleJoints(_cubes.IndexOf(cube1));
            if (jts.Count == 0)
                jts.Add(new Joint(cube1, null, Axis.NULL));
            else
                RemoveDuplicateJoints(jts);

            foreach (Joint jt in jts)
                joints.Add(jt);
        }

        SetColliders();
    }

    /// <summary>
    /// Rebuilds from the current bodies, because SetColliders emptied the previous list.
    /// </summary>
    public void UpdateJoints()
    {
        joints = new List<Joint>();

        for (int i = 0; i < jointBodies.Count; i++)
        {
            List<Joint> jointsToAdd = jointBodies[i].GetUpdatedJoints();
            foreach (Joint jt in jointsToAdd)
                joints.Add(jt);
        }

        SetColliders();
    }


    private List<Joint> GetPossibleJoints(int childIndex)
    {
        List<Joint> temp = new List<Joint>();

        for (int i = 0; i < _cubes.Count; i++)
        {
            if (i != childIndex)
            {
                Axis ax = isJointConnected(_cubes[childIndex], _cubes[i]);
                if (ax != Axis.NULL) temp.Add(new Joint(_cubes[childIndex], _cubes[i], ax));
            }
        }

        return temp;
    }

    /// <summary>
    /// Cubes count as linked only when they are exactly 2 units apart along one axis after
    /// rounding, so (0,0,0) and (2,0,0) give X, while diagonal neighbours give NULL.
    /// </summary>
    Axis isJointConnected(Transform start, Transform end)
    {
        Vector3 startPos = new Vector3(Mathf.Round(start.position.x), Mathf.Round(start.position.y), Mathf.Round(start.position.z));
        Vector3 endPos = new Vector3(Mathf.Round(end.position.x), Mathf.Round(end.position.y), Mathf.Round(end.position.z));

        if (startPos + Vector3.right * 2 == endPos) return Axis.X;
        if (startPos + Vector3.left * 2 == endPos) return Axis.X;
        if (startPos + Vector3.up * 2 == endPos) return Axis.Y;
        if (startPos + Vector3.down * 2 == endPos) return Axis.Y;
        if (startPos + Vector3.forward * 2 == endPos) return Axis.Z;
        if (startPos + Vector3.back * 2 == endPos) return Axis.Z;

        return Axis.NULL;
    }

    /// <summary>
    /// Drops each candidate whose reversed pair is already in joints, so a link between two cubes
    /// is kept only once.
    /// </summary>
    void RemoveDuplicateJoints(List<Joint> currentList)
    {
        int i = 0;
        bool isDuplicate = false;

        while (i < currentList.Count)
        {
            isDuplicate = false;
            foreach (Joint j in joints)
            {
                if (currentList[i].start == j.end && currentList[i].end == j.start)
                {
                    isDuplicate = true;
                    currentList.Remove(currentList[i]);
                    if (currentList.Count == 0) break;
                }
            }

            if (!isDuplicate) i++;
        }
    }

    void SetColliders()
    {
        int index = 0;

        for (index = 0; index < colliders.Length; index++)
        {
            if (index < joints.Count)
            {
                joints[index].collider = colliders[index];
                // World rotation is reset so the axis-based box size lines up with the world axes.
                colliders[index].eulerAngles = Vector3.zero;
                colliders[index].position = joints[index].GetCubePos();
                colliders[index].GetComponent<BoxCollider>().size = joints[index].GetCubeSize();
                colliders[index].gameObject.SetActive(true);
            }
            else colliders[index].gameObject.SetActive(false);
        }

        // Grouping seeds a body with the first remaining joint, then scans for joints that
        // jointBody.isConnected accepts. Each match moves into the body and the scan restarts at
        // 0, because the new joint may link joints already passed. A full scan with no match
        // closes the body.
        index = 0;
        jointBodies = new List<JointBodies>();
        JointBodies jointBody = new JointBodies();
        bool isNew = true;

        while (index < joints.Count)
        {
            isNew = true;
            if (jointBody.joints.Count == 0)
            {
                isNew = false;
                jointBody.AddJoint(joints[index]);
                // Grouped joints are removed from joints, so the list is empty when the loop ends.
                joints.Remove(joints[index]);
            }
            else if (jointBody.isConnected(joints[index]))
            {
                isNew = false;
                jointBody.AddJoint(joints[index]);
                joints.Remove(joints[index]);
                index = 0;
            }

            if (isNew) index++;

            if (index == joints.Count)
            {
                jointBodies.Add(jointBody);
                jointBody = new JointBodies();
                index = 0;
            }
            if (joints.Count == 0) break;
        }

        index = 0;

        // Body i is parented to rigidbody child i; children without a body are disabled, and
        // bodies past childCount get no rigidbody.
        for (; index < rigidbodies.childCount; index++)
        {
            if (index < jointBodies.Count)
            {
                jointBodies[index].SetJointColliderParent(rigidbodies.GetChild(index));
                foreach (Transform child in jointBodies[index].cubes)
                    child.parent = rigidbodies.GetChild(index);

                rigidbodies.GetChild(index).gameObject.SetActive(true);
            }
            else rigidbodies.GetChild(index).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Hands only the active bodies to physics, each starting with a vertical velocity of
    /// TSHelper.fallVelocity.
    /// </summary>
    public void SetVelocity()
    {
        foreach (Transform t in rigidbodies)
        {
            if (t.gameObject.activeSelf)
            {
                t.GetComponent<Rigidbody>().isKinematic = false;
                t.GetComponent<Rigidbody>().velocity = Vector3.up * TSHelper.fallVelocity;
            }
        }
    }

    /// <summary>
    /// Freezes every body, including inactive ones, then snaps the bodies and the root to whole
    /// units so that the rounding-based column checks line up.
    /// </summary>
    public void ResetVelocity()
    {
        foreach (Transform t in rigidbodies)
        {
            t.GetComponent<Rigidbody>().isKinematic = true;
            t.GetComponent<Rigidbody>().velocity = Vector3.zero;

            t.position = new Vector3(Mathf.Round(t.position.x), Mathf.Round(t.position.y), Mathf.Round(t.position.z));
        }

        transform.position = new Vector3(Mathf.Round(transform.position.x), Mathf.Round(transform.position.y), Mathf.Round(transform.position.z));
    }


    /// <summary>
    /// Removes the cube from _cubes only; later base-cube, fitting and joint passes work on the
    /// smaller set.
    /// </summary>
    public void RemoveCube(Transform cube)
    {
        _cubes.Remove(cube);
    }

    /// <summary>
    /// The tween duration is difference divided by currentFallingSpeed, so 6 units at speed 3 take
    /// 2 seconds.
    /// </summary>
    public void Fall(float difference)
    {
        if (isPlaced) return;

        // Cancelling first makes a new Fall replace the running motion instead of stacking with
        // it.
        LeanTween.cancel(gameObject);
        float t = difference * (1 / TSPuzzleManager.Instance.currentFallingSpeed);
        float pos = transform.position.y - difference;

        // At dropSpeed the tween runs to its end without the parentSetPos check.
        if (TSPuzzleManager.Instance.currentFallingSpeed == TSPuzzleManager.Instance.dropSpeed)
            LeanTween.moveY(gameObject, pos, t).setOnComplete(() => OnTweenComplete(difference)).setEase(LeanTweenType.easeInOutSine);
        else
            LeanTween.moveY(gameObject, pos, t).setOnUpdate((float val) =>
                {
                    // Once the lowest cube passes below parentSetPos, the pattern is handed over
                    // early through SetParent.
                    if (!isLocked)
                        if (lowestCube.position.y < parentSetPos) StartCoroutine(SetParent());
                }).setOnComplete(() => OnTweenComplete(difference));
    }

    void OnTweenComplete(float difference)
    {
        // A distance that rounds to 0 means the pattern did not move further, so it counts as
        // placed.
        if (Mathf.Round(difference) == 0)
        {
            isPlaced = true;
            StartCoroutine(PatternPlaced());
        }
        else StartCoroutine(SetParent());
    }

    /// <summary>
    /// Holds the notification until the puzzle manager has finished rotating.
    /// </summary>
    IEnumerator PatternPlaced()
    {
        while (TSPuzzleManager.Instance.isRotating) yield return new WaitForEndOfFrame();

        TSPuzzleManager.Instance.PatternPlaced();
    }

    /// <summary>
    /// Stops the fall and waits for any rotation to end; then the raycast manager sets the fall
    /// position before the pattern is reparented under the patterns root.
    /// </summary>
    IEnumerator SetParent()
    {
        LeanTween.cancel(gameObject);
        while (TSPuzzleManager.Instance.isRotating)
            yield return new WaitForEndOfFrame();

        TSRaycastManager.Instance.SetFallPosition(gameObject);
        isLocked = true;
        transform.parent = TSGameManager.Instance.Patterns;
    }

    /// <summary>
    /// Cancels only the tweens on this object; rigidbody velocities are left as they are.
    /// </summary>
    public void GameOver()
    {
        LeanTween.cancel(gameObject);
    }
}
