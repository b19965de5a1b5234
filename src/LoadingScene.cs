/*
 * Restores normal time, then loads the main menu when RateUs is 1, otherwise gameplay.
 */
using UnityEngine;

public class LoadingScene : MonoBehaviour {
	// Use this for initialization
	void Start () {
		Time.timeScale = 1;
		if (Preferences.Instance.RateUs == 1) {
			Application.LoadLevel("MainMenu");
		} else {
			Application.LoadLevel("GamePlay");
		}
	}
}
