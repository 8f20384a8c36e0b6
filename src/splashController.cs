/*
 * Counts down one step per Update from 300, so the wait depends on frame rate. Below zero, the
 * Menu scene loads.
 */
using System;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class splashController : MonoBehaviour
{
	public int timer;

	public splashController()
	{
		timer = 300;
	}

	public virtual void Update()
	{
		timer = timer - 1;
		if (timer < 0)
		{
			Application.LoadLevel("Menu");
		}
	}

	public virtual void Main()
	{
	}
}
