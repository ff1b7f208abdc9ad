/*
 * Cycles the material color through _ColorArray on each collision, starting at index 1; an empty
 * array leaves the color unchanged.
 */
using UnityEngine;

public class ChangeColorOnCollision : MonoBehaviour
{
    public Color[] _ColorArray = new Color[0];

    private int miIndex = 0;

    void Start()
    {
    }

    void OnCollisionEnter(Collision pCollision)
    {
        if (_ColorArray.Length > 0)
        {
            miIndex = miIndex + 1;
            miIndex = miIndex % _ColorArray.Length;

            GetComponent<Renderer>().material.color = _ColorArray[miIndex];
        }
    }
}
