/*
 * While the left button is held, checks the cursor against three rectangles right of the screen
 * centre. They start the level, open the instructions or quit the application.
 */
using System;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class mainMenu : MonoBehaviour
{
	[NonSerialized]
	public int halfWidth;

	[NonSerialized]
	public int halfHeight;

	public virtual void Update()
	{
		halfWidth = Screen.width / 2;
		halfHeight = Screen.height / 2;
		MonoBehaviour.print(Input.mousePosition);
		if (Input.GetMouseButton(0))
		{
			if (Input.mousePosition.y > halfHeight - 55 && Input.mousePosition.y < halfHeight + 52 && Input.mousePosition.x > halfWidth + 312 && Input.mousePosition.x < halfWidth + 593)
			{
				Application.LoadLevel("Level2Test");
			}
			// This band shares the y edge halfHeight - 55 with the one above. With strict
			// comparisons, a cursor exactly on that edge triggers neither.
			if (Input.mousePosition.y > halfHeight - 122 && Input.mousePosition.y < halfHeight - 55 && Input.mousePosition.x > halfWidth + 210 && Input.mousePosition.x < halfWidth + 593)
			{
				Application.LoadLevel("Instructions");
			}
			if (Input.mousePosition.y > halfHeight - 323 && Input.mousePosition.y < halfHeight - 122 && Input.mousePosition.x > halfWidth + 460 && Input.mousePosition.x < halfWidth + 593)
			{
				Application.Quit();
			}
		}
	}

	public virtual void Main()
	{
	}
}
