using UnityEngine;

/// <summary>
/// Removes its GameObject lifeTime seconds after Start.
/// </summary>
public class DestroyAfter : MonoBehaviour {
    public float lifeTime;
    
    // Use this for initialization
	void Start () {
        Destroy(this.gameObject,lifeTime);
	}
}
