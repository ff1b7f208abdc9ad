using UnityEngine;
using EZObjectPools;

[AddComponentMenu("EZ Object Pool/Pooled Objects/Particle System Disable")]
public class ParticleSystemDisable : PooledObject
{
    /// <summary>
    /// The Particle System used for the effect
    /// </summary>
    public ParticleSystem Particles = null;

    /// <summary>
    /// If Particles is not assigned, look for a local one in the hierarchy on Awake()
    /// </summary>
    private void Awake()
    {
        // An Inspector-assigned system takes precedence; the search also covers this object
        // itself.
        if (Particles == null)
        {
            Particles = GetComponentInChildren<ParticleSystem>();
        }
    }

    /// <summary>
    /// Verify that a Particle System is applied
    /// </summary>
    private void OnEnable()
    {
        if(Particles == null)
        {
            Debug.LogError("ParticleSystemDisable " + gameObject.name + " could not find any particle systems!");
        }
    }

    /// <summary>
    /// When the Particle System is no longer alive, return to pool and disable
    /// </summary>
    private void Update()
    {
        // Particles is read every frame, so it must be set by now. Reparenting under ParentPool
        // before deactivating returns the object to its pool's hierarchy.
        if (Particles.IsAlive() == false)
        {
            transform.parent = ParentPool.transform;
            gameObject.SetActive(false);
        }
    }
}
