/*
 * Turns the particle emitter on while the left mouse button is held and off otherwise.
 */
using System;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class speakerParticles : MonoBehaviour
{
	public ParticleEmitter particleSystem;

	public speakerParticles()
	{
	}

	public virtual void Update()
	{
		if (Input.GetMouseButton(0))
		{
			particleSystem.emit = true;
		}
		else
		{
			particleSystem.emit = false;
		}
	}

	public virtual void Main()
	{
		// Starts with emission off.
		particleSystem.emit = false;
	}
}
