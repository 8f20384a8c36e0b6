/*
 * Copies the Wub's health into hp every frame and places three GUI textures as a health bar. The
 * black overlay is resized only when health is exactly 70, 40 or 10.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class HUDController : MonoBehaviour
{
    public GUITexture inHP;
    public GUITexture outHP;
    public GUITexture blackHP;
    // represent the health of the wub
    [System.NonSerialized]
    public int hp;

    public HUDController()
    {
        hp = 100;
    }

    public virtual void Update()
    {
        hp = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(
            RuntimeServices.Coerce(GameObject.Find("Wub").GetComponent(typeof(NewWubController)),typeof(NewWubController)),
            "health"));

        // Both bar layers share one 510 by 83 rectangle, offset 100 pixels from half the screen
        // height.
        inHP.pixelInset = new Rect(-Screen.width/2, (Screen.height/2 - 100), 510, 83);
        outHP.pixelInset = new Rect(-Screen.width/2, (Screen.height/2 - 100), 510, 83);
        // Any other value leaves the previous overlay unchanged, so health that passes 70 without
        // landing on it, for example going from 100 to 65, will not resize the overlay.
        if (hp == 70)
        {
            // The overlay starts at the bar's right end and its negative width extends it left,
            // covering 145 of 510 pixels at 70.
            blackHP.pixelInset = new Rect(-Screen.width/2 + 510, (Screen.height/2 - 100), -145,
                83);
        }
        else if (hp == 40)
        {
            // At 40 it covers 290 pixels.
            blackHP.pixelInset = new Rect(-Screen.width/2 + 510, (Screen.height/2 - 100), -290,
                83);
        }
        else if (hp == 10)
        {
            // At 10 it covers 436 pixels.
            blackHP.pixelInset = new Rect(-Screen.width/2 + 510, (Screen.height/2 - 100), -436,
                83);
        }
    }

    public virtual void Main()
    {
    }
}
