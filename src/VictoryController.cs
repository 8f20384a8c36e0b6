/*
 * Shows the end screen for the rank stored on the "ScoreObject" ScoreInfo, with its follower count
 * and timer, and turns left clicks in two screen areas into scene loads. Each Update finds
 * ScoreInfo again and reads its fields by name at run time. It sets the rank image, checks the
 * mouse, then writes the two text labels.
 */
using System;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class VictoryController : MonoBehaviour
{
	public GUITexture screen;
	public Texture2D first;
	public Texture2D second;
	public Texture2D third;
	public Texture2D fourth;
	public Texture2D fifth;
	public GUIText time;
	public GUIText fans;
	[NonSerialized]
	public int halfWidth;
	[NonSerialized]
	public int halfHeight;

	public virtual void Update()
	{
		// Half the screen size is read each frame, so the click areas below follow the window size.
		halfWidth = Screen.width / 2;
		halfHeight = Screen.height / 2;
		GameObject victory = GameObject.Find("Victory");
		// Each branch repeats the lookup and compares rank by value at run time; a rank outside 1
		// to 5 keeps whatever texture was shown before.
		if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(GameObject.Find("ScoreObject").GetComponent(typeof(ScoreInfo)),"rank"),1))
		{
			MonoBehaviour.print("here");
			screen.texture = first;
		}
		else if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(GameObject.Find("ScoreObject").GetComponent(typeof(ScoreInfo)),"rank"),2))
		{
			screen.texture = second;
		}
		else if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(GameObject.Find("ScoreObject").GetComponent(typeof(ScoreInfo)),"rank"),3))
		{
			screen.texture = third;
		}
		else if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(GameObject.Find("ScoreObject").GetComponent(typeof(ScoreInfo)),"rank"),4))
		{
			screen.texture = fourth;
		}
		else if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(GameObject.Find("ScoreObject").GetComponent(typeof(ScoreInfo)),"rank"),5))
		{
			screen.texture = fifth;
		}
		// The offsets are minus half the 1200 by 750 size, so the image sits centred on the
		// GUITexture's position.
		screen.pixelInset = new Rect(-600,-375,1200,750);
		// GetMouseButton is true on every frame the button is held, not only on the press.
		if (Input.GetMouseButton(0))
		{
			// Mouse coordinates start at the bottom left; on a 1920 by 1080 screen this area is x
			// 366 to 737 and y 241 to 338.
			if (Input.mousePosition.y > halfHeight - 300 && Input.mousePosition.y < halfHeight - 201 && Input.mousePosition.x > halfWidth - 595 && Input.mousePosition.x < halfWidth - 222)
			{
				Application.LoadLevel("Level2Test");
			}
			if (Input.mousePosition.y > halfHeight - 321 && Input.mousePosition.y < halfHeight - 207 && Input.mousePosition.x > halfWidth - 188 && Input.mousePosition.x < halfWidth + 195)
			{
				Application.LoadLevel("menu");
			}
		}
		fans.text = string.Empty + UnityRuntimeServices.GetProperty(GameObject.Find("ScoreObject").GetComponent(typeof(ScoreInfo)),"followers");
		// The shown value is timer divided by 60 with the operator chosen for timer's run-time
		// type, so an integer timer of 125 shows 2.
		time.text = string.Empty + RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(GameObject.Find("ScoreObject").GetComponent(typeof(ScoreInfo)),"timer"), 60);
		MonoBehaviour.print(Input.mousePosition);
	}

	public virtual void Main()
	{
	}
}
