/*
 * Describes a link between two adjacent cube transforms, or a lone cube when end is null, and
 * gives the center and box size for the collider placed on that link.
 */
using UnityEngine;

public class Joint
{
    public Axis axis;
    public Transform start, end;
    public Transform collider;

    public Joint(Transform _start, Transform _end, Axis _axis)
    {
        axis = _axis;
        start = _start;
        end = _end;
    }

    /// <summary>
    /// Midpoint of the two cube centers, so cubes at (0,0,0) and (2,0,0) give (1,0,0).
    /// </summary>
    public Vector3 GetCubePos()
    {
        if (end == null) return start.position;
        return (start.position + end.position) * 0.5f;
    }

    public Vector3 GetCubeSize()
    {
        Vector3 size = Vector3.one * 2;
        switch (axis)
        {
            case Axis.NULL:
                size = new Vector3(1, 2, 1);
                break;
            case Axis.X:
                size = new Vector3(3, 2, 1);
                break;
            case Axis.Y:
                size = new Vector3(1, 4, 1);
                break;
            case Axis.Z:
                size = new Vector3(1, 2, 3);
                break;
        }

        return size;
    }
}
