/*
 * Turns emission on or off for every assigned particle system, skipping empty slots in the array.
 */
using UnityEngine;

public class EffectParticle : MonoBehaviour {
    public ParticleSystem[] particleSystems;
    
    public EffectParticle()
    {}

    public void enable(bool emit)
    {
        foreach (ParticleSystem ps in particleSystems){
            if (ps!=null){
                ps.enableEmission = emit;
            }
        }
    }
}
