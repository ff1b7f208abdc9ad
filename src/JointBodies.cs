/*
 * Tracks cube transforms and the joints between them, and rebuilds joints from where the cubes now
 * sit. AddJoint fills both lists. GetUpdatedJoints drops destroyed cubes, pairs each cube with
 * every cube two units away along one axis, and gives a lone cube a joint with no end so that it
 * still appears in the result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class JointBodies
{
    public List<Transform> cubes;
    public List<Joint> joints;

    public JointBodies()
    {
        cubes = new List<Transform>();
        joints = new List<Joint>();
    }

    public void AddJoint(Joint joint)
    {
        // Each cube is stored once and null ends are skipped, but the joint itself is appended
        // every time.
        if (!cubes.Contains(joint.start) && joint.start != null)
        {
            cubes.Add(joint.start);
        }
        if (!cubes.Contains(joint.end) && joint.end != null)
        {
            cubes.Add(joint.end);
        }
        joints.Add(joint);
    }

    /// <summary>
    /// True when either end of the joint is already one of this body's cubes.
    /// </summary>
    public bool isConnected(Joint joint)
    {
        for(int i=0;i<cubes.Count;i++)
        {
            if (joint.start == cubes[i] || joint.end == cubes[i])
                return true;
        }
        return false;
    }

    public void SetJointColliderParent(Transform colliderParent) {
        foreach (Joint joint in joints) {
            joint.collider.parent = colliderParent;
        }
    }

    public List<Joint> GetUpdatedJoints() {
        RemoveEmptyCubes();
        List<Joint> jointList = new List<Joint>();
        for (int i = 0; i < cubes.Count; i++)
        {
            List<Joint> possibleJoints = GetPossibleJoints(i);
            // A cube with no neighbour still yields one joint, with a null end and Axis.NULL.
            if (possibleJoints.Count == 0)
            {
                possibleJoints.Add(new Joint(cubes[i], null, Axis.NULL));
            }
            else {
                RemoveDuplicateJoints(possibleJoints);
            }

            foreach (Joint joint in possibleJoints) {
                jointList.Add(joint);
            }
        }

        return jointList;

    }

    private List<Joint> GetPossibleJoints(int childIndex) {
        List<Joint> possibleJoints = new List<Joint>();

        for (int i = 0; i < cubes.Count; i++)
        {
            if (i == childIndex) continue;
            Axis axis = isJointConnected(cubes[childIndex], cubes[i]);
            if (axis == Axis.NULL) continue;
            possibleJoints.Add(new Joint(cubes[childIndex], cubes[i], axis));
        }
        return possibleJoints;
    }


    private Axis isJointConnected(Transform start, Transform end)
    {
        // Rounding to whole units absorbs small drift: (0,1,0) and (2.1,0.9,0) become (0,1,0) and
        // (2,1,0), which gives Axis.X.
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

    private void RemoveDuplicateJoints(List<Joint> currentList) {
        int i = 0;
        bool remove = false;
        while (i < currentList.Count)
        {
            remove = false;
            foreach (Joint joint in joints)
            {

                // A candidate is dropped when the stored joints already hold it in reverse. i
                // advances only when nothing was removed, because a removal shifts the next item
                // into slot i.
                if (currentList[i].start == joint.end && currentList[i].end == joint.start)
                {
                    remove = true;
                    currentList.Remove(currentList[i]);
                    break;
                }
            }
            if (!remove)
                i++;
        }
    }

    private void RemoveEmptyCubes()
    {
        int i = 0;
        while (i < cubes.Count)
        {
            // Destroyed cubes compare equal to null in Unity. i stays put after a removal for the
            // same shifting reason.
            if ( cubes[i]== null)
            {
                cubes.RemoveAt(i);
            }
            else
            {
                i++;
            }
        }
    }
}
