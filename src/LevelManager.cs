/*
 * Sets up the scene for the current level and shows timed objective messages. Awake picks the
 * level object, spawn point and story board by Preferences.Instance.Level, counted from 1. It
 * turns traffic off only on level 1. Update copies GameManager's isGeneral flag and message into
 * the general panel every frame, so any script can show text by setting those two fields.
 * closeObjective hides the story board, restores time and sets isStart, which starts the parking
 * countdown. It then posts the level's objective and clears it five seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{

    public GameObject[] storyBoard;
    public List<GameObject> Levels = new List<GameObject>();
    public Transform[] playerSpown;
    public Transform player;
    public Transform arrow;
    public Transform positionlook;
    public GameObject generalPanel;
    public Text generalText;
    public GameObject traffic;

    void Awake()
    {
        if (Preferences.Instance.Level == 1)
        {
            traffic.SetActive(false);
        }
        else
        {
            traffic.SetActive(true);
        }
        // Clears any message left over from an earlier scene, because the static singleton
        // outlives scene loads.
        GameManager.Instance.isGeneral = false;

        // Levels above the list's size fall back to the last level object, and no spawn pose or
        // story board is set for them.
        if (Preferences.Instance.Level <= Levels.Count)
        {
            // Level 3 uses index 2 in Levels, playerSpown and storyBoard, so all three must be
            // ordered by level.
            Levels[Preferences.Instance.Level - 1].gameObject.SetActive(true);
            player.position = playerSpown[Preferences.Instance.Level - 1].position;
            player.rotation = playerSpown[Preferences.Instance.Level - 1].rotation;
            storyBoard[Preferences.Instance.Level - 1].SetActive(true);
        }
        else
        {
            Levels[Levels.Count - 1].gameObject.SetActive(true);
        }
    }

    void Update()
    {
        if (GameManager.Instance.isGeneral)
        {
            generalPanel.SetActive(true);
            generalText.text = GameManager.Instance.GeneralMessage;
        }
        else
        {
            generalPanel.SetActive(false);
        }
    }

    IEnumerator StopMessage()
    {
        yield return new WaitForSeconds(5);
        GameManager.Instance.isGeneral = false;
    }

    public void closeObjective()
    {
        // Stops an earlier StopMessage so an old five-second timer cannot hide the new message
        // early.
        StopAllCoroutines();
        storyBoard[Preferences.Instance.Level - 1].SetActive(false);
        // StopMessage waits in scaled time, so it would never finish if timeScale stayed at 0.
        Time.timeScale = 1;
        // The parking script's clock only counts down once isStart is true.
        GameManager.Instance.isStart = true;

        // Levels outside 1–8 post no new message; only the timer that clears the panel is started.
        switch (Preferences.Instance.Level)
        {
            case 1:
                GameManager.Instance.isGeneral = true;
                GameManager.Instance.GeneralMessage = "Clear road by draging snow to parking area.";
                break;
            case 2:
                GameManager.Instance.isGeneral = true;
                GameManager.Instance.GeneralMessage = "Reach and Excavate Snow and Load in Truck.";
                break;
            case 3:
                GameManager.Instance.isGeneral = true;
                GameManager.Instance.GeneralMessage = "Drive Truck And Unload Where Arrow Point.";
                break;
            case 4:
                GameManager.Instance.isGeneral = true;
                GameManager.Instance.GeneralMessage = "Clear road by draging snow to parking area.";
                break;
            case 5:
                GameManager.Instance.isGeneral = true;
                GameManager.Instance.GeneralMessage = "Reach and Excavate Snow and Load in Truck.";
                break;
            case 6:
                GameManager.Instance.isGeneral = true;
                GameManager.Instance.GeneralMessage = "Drive Truck And Unload Where Arrow Point.";
                break;
            case 7:
                GameManager.Instance.isGeneral = true;
                GameManager.Instance.GeneralMessage = "Reach and Excavate Snow and Load in Truck.";
                break;
            case 8:
                GameManager.Instance.isGeneral = true;
                GameManager.Instance.GeneralMessage = "Drive Truck And Unload Where Arrow Point.";
                break;
        }
        StartCoroutine(StopMessage());
    }

    public void showStory()
    {
        // Reopens the current level's story board without pausing time or clearing isStart.
        storyBoard[Preferences.Instance.Level - 1].SetActive(true);
    }

    public void MoreFun()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Studio");
    }
}
