/*
 * On start, applies one impulse explosion to each distinct Rigidbody within a radius, scaled by
 * the sibling ParticleSystemMultiplier.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ExplosionPhysicsForce : MonoBehaviour {
    public float explosionForce = 4f;
	
	// Use this for initialization
	IEnumerator Start () {
        yield return null;
        float multiplier = GetComponent<ParticleSystemMultiplier>().multiplier;

        // The radius is 10 units per multiplier unit: a multiplier of 2 gives radius 20 and force
        // 8 with the default explosionForce of 4.
        float r = 10 * multiplier;
        var cols = Physics.OverlapSphere(transform.position, r);
        var rigidbodies = new List<Rigidbody>();
        foreach (var col in cols)
        {
            // A body with several colliders is added once, so it is pushed only once.
            if (col.attachedRigidbody != null && !rigidbodies.Contains(col.attachedRigidbody))
                rigidbodies.Add(col.attachedRigidbody);
        }
        foreach (var rb in rigidbodies)
        {
            rb.AddExplosionForce(explosionForce * multiplier, transform.position, r, 1 * multiplier, ForceMode.Impulse);
        }
    }	
}
