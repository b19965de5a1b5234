/*
 * Runs the level flow on the player vehicle: the countdown timer, end screens and named route
 * triggers. Other scripts end the level by setting gamecomplete or gamefailed. Update acts on each
 * flag once and clears it, so setting it twice before a frame still acts once. Start sets the time
 * limit by level and hides the end and pause panels. The clock runs only while
 * GameManager.Instance.isStart is true, and reaching zero fails the level once. Triggers named
 * P1–P9 stop the vehicle, swap control panels, or play the load animation chain LateGamePause then
 * LateGamePause2. Completing the level unlocks the next one only when the highest unlocked level
 * was played.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class parking : MonoBehaviour
{

    private Animator animator;
    public GameObject drumtruck;
    public GameObject drum;
    public GameObject garbage;
    public Transform cam;
    public GameObject levelcomplete;
    public GameObject levelfailed;
    public GameObject pause;
    public GameObject btnNext;

    public float timever;
    public Text timetext;
    /// <summary>
    /// Guards the time-out so GameOver runs only once after the clock reaches zero.
    /// </summary>
    private bool end;

    public GameObject arrow1;
    public GameObject arrow2;
    public GameObject cover;
    public GameObject mudd;
    public GameObject block;
    public GameObject carcontrol;
    public GameObject exvcontrol;
    public GameObject truckcontrol;

    public bool gamecomplete;
    public bool gamefailed;
    /// <summary>
    /// Set by the P9 trigger; truckpark stops failing the level on terrain contact once it is true.
    /// </summary>
    public bool gameFinish;

    /// <summary>
    /// The highest unlocked level, read once in Start so LevelComplete compares against the value
    /// from before this run's unlock.
    /// </summary>
    private int lvl;

    void Start()
    {
        end = false;

        arrow1.SetActive(true);
        arrow2.SetActive(false);
        cover.SetActive(false);

        // Undoes the paused, muted audio that GameOver or LevelComplete leave when the scene is
        // reloaded.
        AudioListener.pause = false;
        AudioListener.volume = 1f;
        pause.SetActive(false);
        levelfailed.SetActive(false);
        levelcomplete.SetActive(false);

        animator = gameObject.GetComponent<Animator>();
        drumtruck.SetActive(false);
        garbage.SetActive(false);
        lvl = Preferences.Instance.LevelUnlock;

        // Limits are in seconds: level 1 gets 250, shown as 04:10. Levels outside 1–8 keep the
        // inspector value.
        switch (Preferences.Instance.Level)
        {
            case 1:
                timever = 250;
                break;
            case 2:
                timever = 230;
                break;
            case 3:
                timever = 230;
                break;
            case 4:
                timever = 200;
                break;
            case 5:
                timever = 150;
                break;
            case 6:
                timever = 150;
                break;
            case 7:
                timever = 100;
                break;
            case 8:
                timever = 90;
                break;
        }

        StartCoroutine(LateStart());

        // The clock stays frozen until closeObjective in LevelManager sets isStart true.
        GameManager.Instance.isStart = false;
    }

    IEnumerator LateStart()
    {
        yield return new WaitForSeconds(3);
    }

    void Update()
    {
        if (gamecomplete)
        {
            // Cleared before the coroutine starts so each set starts LevelComplete once.
            gamecomplete = false;
            StartCoroutine(LevelComplete());
        }

        if (gamefailed)
        {
            gamefailed = false;
            GameOver();
        }

        if (GameManager.Instance.isStart)
        {
            // deltaTime is 0 while timeScale is 0, so pause and end screens also freeze the clock.
            timever -= Time.deltaTime;
        }

        // Example: 125.7 seconds casts to 125, giving 2 minutes and 5 seconds, shown as 02:05.
        int minutes = (int)timever / 60;
        int seconds = (int)timever % 60;

        // The text stops updating at zero and keeps the last value shown.
        if (timever > 0)
        {
            timetext.text = string.Format("{0:00}:{1:00}", minutes, seconds);
        }
        else if (!end)
        {
            end = true;
            GameOver();
        }

        // Turns red below 10 seconds; nothing here sets it back.
        if (timever < 10)
        {
            timetext.color = Color.red;
        }
    }

    void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.name == "P1")
        {
            // Replaces the inspector drum with the object named "drumm"; LateGamePause2 shows it
            // again later.
            drum = GameObject.Find("drumm").gameObject;
            cam.transform.localEulerAngles = new Vector3(0, 90, 0);
            // Destroys only the trigger's Collider component, so this trigger cannot fire again.
            Destroy(collision);
            gameObject.GetComponent<RCCCarControllerV2>().speed = 0;
            // Position is frozen during the load animation, but rotation stays free.
            gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition;
            Debug.Log("destroying!!!");
            drumtruck.SetActive(true);
            garbage.SetActive(true);
            drum.SetActive(false);
            // Starts the chain: the load plays for 4 s, the reverse plays for 4 s, then the
            // vehicle is released about 8 s after the trigger.
            animator.Play("truckload 1");
            arrow1.SetActive(false);
            StartCoroutine(LateGamePause());
        }

        if (collision.gameObject.name == "P2")
        {
            Destroy(collision);
            gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            gameObject.GetComponent<RCCCarControllerV2>().speed = 0;
            Debug.Log("destroying2!!!");
            StartCoroutine(LevelComplete());
        }

        // P5 completes the level without stopping or freezing the vehicle.
        if (collision.gameObject.name == "P5")
        {
            Destroy(collision);
            Debug.Log("destroying2!!!");
            StartCoroutine(LevelComplete());
        }

        if (collision.gameObject.name == "P3")
        {
            Destroy(collision);
            // Snaps the vehicle to a fixed pose, freezes it and swaps the driving controls for the
            // excavator controls. P32 and P34 differ only in the pose.
            gameObject.transform.localPosition = new Vector3(75.59f, -111.5539f, -93.82f);
            gameObject.transform.eulerAngles = new Vector3(0, -84.61f, 0);
            gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            gameObject.GetComponent<RCCCarControllerV2>().speed = 0;
            Debug.Log("destroying2!!!");
            carcontrol.SetActive(false);
            exvcontrol.SetActive(true);
        }

        if (collision.gameObject.name == "P32")
        {
            Destroy(collision);
            gameObject.transform.localPosition = new Vector3(62.87f, -111.5539f, 66.66f);
            gameObject.transform.eulerAngles = new Vector3(0, 0, 0);
            gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            gameObject.GetComponent<RCCCarControllerV2>().speed = 0;
            Debug.Log("destroying2!!!");
            carcontrol.SetActive(false);
            exvcontrol.SetActive(true);
        }

        if (collision.gameObject.name == "P34")
        {
            Destroy(collision);
            gameObject.transform.localPosition = new Vector3(-131.76f, -111.5539f, -190.7f);
            gameObject.transform.eulerAngles = new Vector3(0, 0, 0);
            gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            gameObject.GetComponent<RCCCarControllerV2>().speed = 0;
            Debug.Log("destroying2!!!");
            carcontrol.SetActive(false);
            exvcontrol.SetActive(true);
        }

        // P9 keeps its collider, unlike the other triggers. It switches to the truck controls
        // instead of the excavator ones.
        if (collision.gameObject.name == "P9")
        {
            gameFinish = true;
            gameObject.transform.localPosition = new Vector3(11.57f, -111.5539f, 439.35f);
            gameObject.transform.eulerAngles = new Vector3(0, 90, 0);
            gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            gameObject.GetComponent<RCCCarControllerV2>().speed = 0;
            Debug.Log("destroying2!!!");
            carcontrol.SetActive(false);
            truckcontrol.SetActive(true);
        }
    }

    IEnumerator LateGamePause()
    {
        yield return new WaitForSeconds(4);

        animator.Play("truckloadback");
        StartCoroutine(LateGamePause2());
    }

    IEnumerator LateGamePause2()
    {
        yield return new WaitForSeconds(4);

        drumtruck.SetActive(false);
        mudd.SetActive(false);
        drum.SetActive(true);
        // Removes the FreezePosition set at P1 so the vehicle can drive again.
        gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        cam.transform.localEulerAngles = new Vector3(0, 0, 0);
        arrow1.SetActive(false);
        arrow2.SetActive(true);
        cover.SetActive(true);
    }

    IEnumerator LevelComplete()
    {
        // The 0.3 s wait is in scaled time; timeScale is set to 0 only after it ends.
        yield return new WaitForSeconds(0.3f);
        Time.timeScale = 0;

        if (Preferences.Instance.Level == 8)
        {
            // Level 8 is the last one, so the next button is hidden.
            btnNext.SetActive(false);
        }

        AudioListener.pause = false;
        // Audio is muted by volume but not paused, unlike GameOver.
        AudioListener.volume = 0f;
        print("out " + Preferences.Instance.Level + "  " + lvl);

        // Example: with LevelUnlock 3, finishing level 3 unlocks level 4, while replaying level 2
        // unlocks nothing. Level 8 never raises the unlock past 8.
        if (Preferences.Instance.Level == lvl)
        {
            print("in " + Preferences.Instance.Level);

            if (Preferences.Instance.Level < 8)
            {
                Preferences.Instance.LevelUnlock = Preferences.Instance.LevelUnlock + 1;
            }
        }

        levelcomplete.SetActive(true);
    }

    public void GameOver()
    {
        levelfailed.SetActive(true);
        AudioListener.pause = true;
        AudioListener.volume = 0f;
        Time.timeScale = 0;
    }

    public void Retry()
    {
        Time.timeScale = 1;
        // The Loading scene resets time and picks gameplay or the menu from RateUs.
        Application.LoadLevel("Loading");
    }

    public void MenuBtn()
    {
        Time.timeScale = 1;
        // RateUs of 1 makes the Loading scene send the player to the main menu instead of
        // gameplay.
        Preferences.Instance.RateUs = 1;
        Application.LoadLevel("MainMenu");
    }

    public void resume()
    {
        Time.timeScale = 1;
        pause.SetActive(false);
    }

    public void Pausebtn()
    {
        Time.timeScale = 0;
        pause.SetActive(true);
    }

    public void NextLevel()
    {
        Time.timeScale = 1;

        // Level is raised with no upper check here; on level 8 the next button is hidden by
        // LevelComplete.
        Preferences.Instance.Level = Preferences.Instance.Level + 1;

        Application.LoadLevel("Loading");
    }
}
