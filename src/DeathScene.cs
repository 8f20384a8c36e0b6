/*
 * Destroys the object named ScoreObject when the scene starts, then loads the menu level in any
 * frame where the left mouse button is down.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class DeathScene : MonoBehaviour
{
    public virtual void Start()
    {
        Destroy(GameObject.Find("ScoreObject"));
    }

    public virtual void Update()
    {
        if (Input.GetMouseButton(0))
        {
            Application.LoadLevel("menu");
        }
    }

    public virtual void Main()
    {
    }
}
