/*
 * Prints the mouse position every frame and loads the menu level in any frame where the left mouse
 * button is down.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class GameOverController : MonoBehaviour
{
    public virtual void Update()
    {
        print(Input.mousePosition);
        if (Input.GetMouseButton(0))
        {
            Application.LoadLevel("menu");
        }
    }

    public virtual void Main()
    {
    }
}
