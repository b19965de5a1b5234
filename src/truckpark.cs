using UnityEngine;

public class truckpark : MonoBehaviour
{
    public parking pk;

    // Use this for initialization
    void Start()
    { }

    // Update is called once per frame
    void Update()
    { }

    void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.name == "P9")
        {
            // P9 reaching this trigger completes the level through parking's Update.
            pk.gamecomplete = true;
        }
    }

    void OnCollisionEnter(Collision coll)
    {
        // Terrain contact fails the level until P9 sets gameFinish.
        if (coll.gameObject.tag == "terrain" && !pk.gameFinish)
        {
            pk.gamefailed = true;
        }
    }
}
