/*
 * Scrolls one renderer's texture, chosen by the current level, while a button is held. Start picks
 * the axis: V for levels 2, 5 and 7, U otherwise. Down and Downback start scrolling and Up stops
 * it.
 */
using UnityEngine;

public class MoveTextureUV : MonoBehaviour
{
    public float x = 0.5F;
    public float y;
    public Renderer[] rend;

    private bool textureMove;

    // Use this for initialization
    void Start()
    {
        textureMove = false;
        if (Preferences.Instance.Level == 2 || Preferences.Instance.Level == 5 || Preferences.Instance.Level == 7)
        {
            x = 0.0f;
            y = 0.5f;
        }
        else
        {
            x = 0.5f;
            y = 0.0f;
        }
    }

    void Update()
    {
        // The offset is absolute, Time.time times speed: at 10 seconds a speed of 0.2 gives an
        // offset of 2.
        float offsetX = Time.time * x;
        float offsetY = Time.time * y;
        if (textureMove)
        {
            // rend needs one renderer per level, with level 1 at index 0.
            rend[Preferences.Instance.Level - 1].material.mainTextureOffset = new Vector2(offsetX, offsetY);
        }
    }

    public void Down()
    {
        // Down and Downback set the speed along the axis that Start chose.
        if (y != 0)
        {
            y = -0.2f;
        }
        else
        {
            x = -0.2f;
        }
        // Speeds are −0.2 and 0.2 regardless of the 0.5 set in Start.
        textureMove = true;
    }

    public void Downback()
    {
        if (y != 0)
        {
            y = 0.2f;
        }
        else
        {
            x = 0.2f;
        }
        textureMove = true;
    }

    public void Up()
    {
        textureMove = false;
    }

}
