/*
 * Braking(true) makes the attached Rigidbody kinematic two seconds later. Braking(false) cancels
 * that pending delay and frees the body at once.
 */
using UnityEngine;
using System.Collections;

public class Brake : MonoBehaviour
{

    public void Braking(bool state)
    {
        if (state)
        {
            StartCoroutine(Stop());
        }
        else
        {
            StopAllCoroutines();
            gameObject.GetComponent<Rigidbody>().isKinematic = false;
        }
    }

    IEnumerator Stop()
    {
        yield return new WaitForSeconds(2);
        gameObject.GetComponent<Rigidbody>().isKinematic = true;
    }

}
