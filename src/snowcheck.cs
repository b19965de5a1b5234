using UnityEngine;

/// <summary>
/// Trigger listener that matches the object named P2 but changes no state.
/// </summary>
public class snowcheck : MonoBehaviour
{
    // Use this for initialization
    void Start()
    { }

    // Update is called once per frame
    void Update()
    { }

    void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.name == "P2")
        {
        }
    }
}
