/*
 * Registers this object's ParticleSystem in the shared RM.impactParticles slot on Start.
 */
using UnityEngine;

public class ImpactParticles : MonoBehaviour
{
    void Start()
    {
        RM.impactParticles = GetComponent<ParticleSystem>();
    }
}
