/*
 * Has empty Awake and Update hooks, so attaching it adds no behaviour.
 */
using UnityEngine;

public class TestLevel : MonoBehaviour
{


    void Awake()
    {
    }

    void Update()
    {

    }
}
