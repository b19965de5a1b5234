// Stand-in for the Standard Assets component that scales a particle effect; ExplosionPhysicsForce
// reads its multiplier.
using UnityEngine;

public class ParticleSystemMultiplier : MonoBehaviour
{
    public float multiplier = 1;
}
