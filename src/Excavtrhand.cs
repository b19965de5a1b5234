/*
 * Handles trigger contacts on the excavator hand so ice is carried from a pile to a truck one
 * piece at a time. Touching an "iceblock" while empty picks up a piece, shows ice in the hand and
 * counts it. Touching "ice" while holding moves it into the truck. The icepick flag forces these
 * steps to alternate, so repeated pile contacts cannot stack pieces. On levels 2, 5 and 7 the
 * needed counts are 1, 2 and 3. Reaching that count hides block on pickup and sets the parking
 * script's gamecomplete on drop-off.
 */
using UnityEngine;

public class Excavtrhand : MonoBehaviour
{
    public GameObject iceinhand;
    public GameObject iceintruck;
    public GameObject block;
    public parking pk;

    private int ice;
    private bool icepick;

    // Use this for initialization
    void Start()
    { }

    // Update is called once per frame
    void Update()
    { }

    void OnTriggerEnter(Collider collision)
    {

        if (collision.gameObject.tag == "iceblock" && !icepick)
        {
            icepick = true;
            // ice counts pickups and is never reset here, so it keeps counting for the life of
            // this component.
            ice++;
            iceinhand.SetActive(true);
            // On other levels pickup and drop-off still happen, but block is never hidden and the
            // level is never completed from here.
            switch (Preferences.Instance.Level)
            {
                case 2:
                    if (ice == 1)
                    {
                        block.SetActive(false);
                    }
                    break;
                case 5:
                    if (ice == 2)
                    {
                        block.SetActive(false);
                    }
                    break;
                case 7:
                    if (ice == 3)
                    {
                        block.SetActive(false);
                    }
                    break;
            }
        }

        if (collision.gameObject.tag == "ice" && icepick)
        {
            iceinhand.SetActive(false);
            iceintruck.SetActive(true);
            icepick = false;

            switch (Preferences.Instance.Level)
            {
                case 2:
                    if (ice == 1)
                    {
                        pk.gamecomplete = true;
                    }
                    break;
                case 5:
                    if (ice == 2)
                    {
                        pk.gamecomplete = true;
                    }
                    break;
                case 7:
                    if (ice == 3)
                    {
                        pk.gamecomplete = true;
                    }
                    break;
            }
        }
    }
}
