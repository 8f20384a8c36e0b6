/*
 * Holds camera tuning values for a target: distance modifier 1, look-ahead factor 0.15 and a
 * maximum look-ahead of 3 by 3, with height offset left at 0.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class CameraTargetAttributes : MonoBehaviour
{
    public float heightOffset;
    public float distanceModifier;
    public float velocityLookAhead;
    public Vector2 maxLookAhead;

    public CameraTargetAttributes()
    {
        distanceModifier = 1;
        velocityLookAhead = 0.15f;
        maxLookAhead = new Vector2(3, 3);
    }

    public virtual void Main()
    {
    }
}
