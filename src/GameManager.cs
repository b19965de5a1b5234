/*
 * Holds cross-scene UI flags in a lazily created singleton; the private constructor forces all
 * access through Instance.
 */
using UnityEngine;

public class GameManager
{

    private static GameManager instance;

    public bool isGeneral;
    public string GeneralMessage = string.Empty;
    public bool isStart;

    private GameManager() { }

    public static GameManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameManager();
            }
            return instance;
        }
    }
}
