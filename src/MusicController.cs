/*
 * Mixes two music tracks every frame. maxVol rises with the Wub's follower count and spkrProx;
 * while the mouse is held, both tracks step toward maxVol + 0.4, and otherwise the dub track eases
 * to minVol and the regular track to maxVol.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class MusicController : MonoBehaviour
{
    public float maxVol;
    public float minVol;
    public AudioSource regMusic;
    public AudioSource dubMusic;
    [System.NonSerialized]
    public float sMin;
    [System.NonSerialized]
    public float sMax;
    [System.NonSerialized]
    public float bonusSound;
    [System.NonSerialized]
    public int followers;
    [System.NonSerialized]
    public float spkrProx;

    public MusicController()
    {
        maxVol = 0.1f;
        minVol = 0.05f;
        // sMin and sMax keep the base volumes because Update overwrites maxVol every frame.
        sMin = minVol;
        sMax = maxVol;
    }

    public virtual void Update()
    {
        followers = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty
                                               (RuntimeServices.Coerce
                                                    (GameObject.Find("Wub").GetComponent(typeof(NewWubController)),
                                                     typeof(NewWubController)), "followers"));
        // Five followers with spkrProx at 0 give a bonus of 0.1, so maxVol is 0.2 and the target
        // while held is 0.6.
        bonusSound = followers*0.02f + spkrProx;
        maxVol = sMax + bonusSound;
        if (Input.GetMouseButton(0))
        {
            // Steps are per frame, not scaled by time, and a track that overshoots the target by
            // part of a step then alternates around it.
            if (dubMusic.volume < maxVol + 0.4f)
                dubMusic.volume = dubMusic.volume + 0.025f;
            else if (dubMusic.volume > maxVol + 0.4f)
                dubMusic.volume = dubMusic.volume - 0.025f;
            if (regMusic.volume > maxVol + 0.4f)
                regMusic.volume = regMusic.volume - 0.025f;
            else if (regMusic.volume < maxVol + 0.4f)
                regMusic.volume = regMusic.volume + 0.025f;
        }
        else
        {
            // The dub track moves by 0.005 per frame, so fading from 0.5 to 0.05 takes 90 frames.
            if (dubMusic.volume > minVol)
                dubMusic.volume = dubMusic.volume - 0.005f;
            else if (dubMusic.volume < minVol)
                dubMusic.volume = dubMusic.volume + 0.005f;
            // The regular track rises by 0.1 but falls by only 0.0015 per frame, so dropping from
            // 0.5 to 0.1 takes about 267 frames.
            if (regMusic.volume < maxVol)
                regMusic.volume = regMusic.volume + 0.1f;
            else if (regMusic.volume > maxVol)
                regMusic.volume = regMusic.volume - 0.0015f;
        }
    }

    public virtual void Main()
    {
    }
}
