/*
 * Keeps one pool per effect kind, each as an active list and an inactive list of GenericParticle
 * instances. Requests enter through InstantiateParticleEffect, which reuses an inactive instance
 * or instantiates the prefab under this object, then calls PrepareParticle to set its end time. A
 * coroutine started in Start scans the active lists every frame and moves expired particles back
 * to inactive through DestroyParticleEffect. Other scripts reach the pool through the static
 * particlePool field set in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParticlePoolManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so callers in Start or later find it set, while another object's Awake
    /// may run first and see it unset.
    /// </summary>
    public static ParticlePoolManager particlePool;

    [Header("ParticlePrefab")]
    public GameObject particleType1Prefab;

    public GameObject particleFirePrefab;
    public GameObject particleBombPrefab;
    public GameObject particleColorPrefab;

    /// <summary>
    /// The instantiate methods put an instance in the active list and the destroy methods move it
    /// to the inactive list, so each instance sits in one list of its pair.
    /// </summary>
    private List<GenericParticle> listOfActiveParticleType1 = new List<GenericParticle>();
    private List<GenericParticle> listOfDeactiveParticleType1 = new List<GenericParticle>();

    private List<GenericParticle> listOfActiveParticleFire = new List<GenericParticle>();
    private List<GenericParticle> listOfDeactiveParticleFire = new List<GenericParticle>();

    private List<GenericParticle> listOfActiveParticleBomb = new List<GenericParticle>();
    private List<GenericParticle> listOfDeactiveParticleBomb = new List<GenericParticle>();

    private List<GenericParticle> listOfActiveParticleColor = new List<GenericParticle>();
    private List<GenericParticle> listOfDeactiveParticleColor = new List<GenericParticle>();

    [Header("Debug var")]
    Transform particleContainer;

    /// <summary>
    /// When true, the coroutine ends once the Generic and Fire active lists are empty, and nothing
    /// here starts it again.
    /// </summary>
    public bool stopPartilcePool = false;
    
    void Awake()
    {
        particlePool = this;
        particleContainer = GetComponent<Transform>();
    }

    // Use this for initialization
    void Start()
    {
        startParticlePool();
    }

    public void InstantiateParticleEffect(ParticleType particleType, Vector3 position)
    {
        // Picks the pool from the requested type; values outside the four cases spawn nothing.
        switch (particleType)
        {
            case ParticleType.Generic:
                InstantiateParticleType1(position);
                break;
            case ParticleType.Fire:
                InstantiateParticleFire(position);
                break;
            case ParticleType.Bomb:
                InstantiateParticleType1(position);
                break;
            case ParticleType.Color:
                InstantiateParticleType1(position);
                break;
            default:
                break;
        }
    }


    void startParticlePool()
    {
        StartCoroutine(TriggerParticles());
    }

    void DestroyParticleEffect(GenericParticle genericParticle)
    {
        // Dispatches on the particle's own particleType field, so that field on each prefab
        // decides which inactive list the particle returns to.
        switch (genericParticle.particleType)
        {
            case ParticleType.Generic:
                DestroyParticleType1(genericParticle);
                break;
            case ParticleType.Fire:
                DestroyParticleFire(genericParticle);
                break;
            case ParticleType.Bomb:
                DestroyParticleBomb(genericParticle);
                break;
            case ParticleType.Color:
                DestroyParticleColor(genericParticle);
                break;
            default:
                break;
        }
    }


    #region INSATNTIATE_PARTICLE_TYPES

    void InstantiateParticleType1(Vector3 position)
    {
        // Reuse path: takes the first inactive instance and moves it before PrepareParticle
        // reactivates it, so it does not appear at its old place. When none is free the pool grows
        // by one prefab instance, with no upper limit.
        if (listOfDeactiveParticleType1.Count > 0)
        {

            GenericParticle particle = listOfDeactiveParticleType1[0];

            particle.thisTransform.position = position;
            listOfActiveParticleType1.Add(particle);
            listOfDeactiveParticleType1.Remove(particle);
            particle.PrepareParticle();

        }
        else
        {
            // The prefab must carry a GenericParticle component, otherwise particle is null and
            // the PrepareParticle call throws.
            GenericParticle particle = Instantiate(particleType1Prefab,position, Quaternion.identity
                                    ,particleContainer).GetComponent<GenericParticle>();

            listOfActiveParticleType1.Add(particle);

            particle.PrepareParticle();
        }

    }

    void InstantiateParticleFire(Vector3 position)
    {
        // Same reuse-or-create steps as the Generic pool, using the Fire lists and prefab.
        if (listOfDeactiveParticleFire.Count > 0)
        {

            GenericParticle particle = listOfDeactiveParticleFire[0];

            particle.thisTransform.position = position;
            listOfActiveParticleFire.Add(particle);
            listOfDeactiveParticleFire.Remove(particle);
            particle.PrepareParticle();

        }
        else
        {
            GenericParticle particle = Instantiate(particleFirePrefab, position, Quaternion.identity
                                    , particleContainer).GetComponent<GenericParticle>();

            listOfActiveParticleFire.Add(particle);

            particle.PrepareParticle();
        }

    }

    void InstantiateParticleBomb(Vector3 position)
    {
        if (listOfDeactiveParticleBomb.Count > 0)
        {

            GenericParticle particle = listOfDeactiveParticleBomb[0];

            particle.thisTransform.position = position;
            listOfActiveParticleBomb.Add(particle);
            listOfDeactiveParticleBomb.Remove(particle);
            particle.PrepareParticle();

        }
        else
        {
            GenericParticle particle = Instantiate(particleBombPrefab, position, Quaternion.identity
                                    , particleContainer).GetComponent<GenericParticle>();

            listOfActiveParticleBomb.Add(particle);

            particle.PrepareParticle();
        }

    }

    void InstantiateParticleColor(Vector3 position)
    {
        if (listOfDeactiveParticleColor.Count > 0)
        {

            GenericParticle particle = listOfDeactiveParticleColor[0];

            particle.thisTransform.position = position;
            listOfActiveParticleColor.Add(particle);
            listOfDeactiveParticleColor.Remove(particle);
            particle.PrepareParticle();

        }
        else
        {

            Debug.Log("InstantiateParticleColor");
            GenericParticle particle = Instantiate(particleColorPrefab, position, Quaternion.identity
                                    , particleContainer).GetComponent<GenericParticle>();

            listOfActiveParticleColor.Add(particle);

            particle.PrepareParticle();
        }

    }


    #endregion

    #region DESTROY_PARTICLE_TYPES

    void DestroyParticleType1(GenericParticle genericParticle)
    {
        // Deactivating only hides the object; its position and endTime stay until the next
        // PrepareParticle overwrites them.
        genericParticle.DeactiveParticle();
        listOfActiveParticleType1.Remove(genericParticle);
        listOfDeactiveParticleType1.Add(genericParticle);
    }

    void DestroyParticleFire(GenericParticle genericParticle)
    {
        genericParticle.DeactiveParticle();
        listOfActiveParticleFire.Remove(genericParticle);
        listOfDeactiveParticleFire.Add(genericParticle);
    }

    void DestroyParticleBomb(GenericParticle genericParticle)
    {
        genericParticle.DeactiveParticle();
        listOfActiveParticleBomb.Remove(genericParticle);
        listOfDeactiveParticleBomb.Add(genericParticle);
    }

    void DestroyParticleColor(GenericParticle genericParticle)
    {
        genericParticle.DeactiveParticle();
        listOfActiveParticleColor.Remove(genericParticle);
        listOfDeactiveParticleColor.Add(genericParticle);
    }


    #endregion


    IEnumerator TriggerParticles()
    {
        while(true)
        {
            // Any active particle whose endTime has passed on the unscaled clock goes back to its
            // pool, so effects still expire while timeScale is zero. Example: PlayingTime 2
            // started at unscaled time 10 gives endTime 12, so the first scan after 12 returns it.
            for (int i = 0; i < listOfActiveParticleType1.Count; i++)
            {
                if(listOfActiveParticleType1[i].endTime < Time.unscaledTime)
                {
                    DestroyParticleEffect(listOfActiveParticleType1[i]);
                }
            }


            for (int i = 0; i < listOfActiveParticleFire.Count; i++)
            {
                if (listOfActiveParticleFire[i].endTime < Time.unscaledTime)
                {
                    DestroyParticleEffect(listOfActiveParticleFire[i]);
                }
            }


            for (int i = 0; i < listOfActiveParticleBomb.Count; i++)
            {
                if (listOfActiveParticleBomb[i].endTime < Time.unscaledTime)
                {
                    DestroyParticleEffect(listOfActiveParticleBomb[i]);
                }
            }


            for (int i = 0; i < listOfActiveParticleColor.Count; i++)
            {
                if (listOfActiveParticleColor[i].endTime < Time.unscaledTime)
                {
                    DestroyParticleEffect(listOfActiveParticleColor[i]);
                }
            }

            // This exit test only applies once stopPartilcePool is set, and it does not look at
            // the Bomb or Color lists.
            if(listOfActiveParticleType1.Count == 0
            && listOfActiveParticleFire.Count == 0
            && stopPartilcePool)
            {
                break;
            }

            // Waits one frame between scans.
            yield return null;
        }
    }


}
