/*
 * Prints the mouse position every frame and loads the level named "Menu" in any frame where the
 * left mouse button is down.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class InstructionsPageController : MonoBehaviour
{
    public virtual void Update()
    {
        print(Input.mousePosition);
        if (Input.GetMouseButton(0))
        {
            Application.LoadLevel("Menu");
        }
    }

    public virtual void Main()
    {
    }
}
