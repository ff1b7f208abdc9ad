using UnityEngine;

/// <summary>
/// Empty test behaviour.
/// </summary>
public class TestSwap : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
