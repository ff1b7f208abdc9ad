/*
 * Pairs a candidate position with the integer distance a pattern would fall there.
 */
using UnityEngine;

public class FallData
{
    public int distance;
    public Vector3 position;
}
