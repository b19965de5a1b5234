/*
 * Shows the splash scene for two seconds, then loads the main menu.
 */
using UnityEngine;

public class SplashScreen : MonoBehaviour
{
    void Start()
    {
        Invoke("lateStart", 2);
    }

    void lateStart()
    {
        Application.LoadLevel("MainMenu");
    }
}
