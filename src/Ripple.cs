/*
 * Moves a ripple spawned by the player. When setToKill is true it starts at the speaker's pose,
 * drifts 0.4 units per frame along the speaker's target, grows 2% per frame, and is destroyed
 * after lifeTime frames.
 */
using System;
using UnityEngine;

[Serializable]
public class Ripple : MonoBehaviour {
	public int lifeTime = 50;
	[NonSerialized]
	public int counter = 0;
	[NonSerialized]
	public bool setToKill = false;
	[NonSerialized]
	public object fireDir;
	public virtual void Start() {
		// The direction is fixed once in Start, so later aiming does not bend it.
		fireDir = ((Vector3)((WubSpkrController)GameObject.Find("Spkrs").GetComponent(typeof(WubSpkrController))).targetVect).normalized * 0.4f;
	}
	public virtual void Main() {
	}
	public virtual void Update() {
		counter = counter + 1;
		if (setToKill) {
			if (counter == 1) {
				transform.position = GameObject.Find("Spkrs").transform.position;
				transform.rotation = GameObject.Find("Spkrs").transform.rotation;
			}
			transform.position += (Vector3)fireDir;
			transform.localScale = transform.localScale * 1.02f;
			// With lifeTime 50, the object is destroyed on the 51st Update.
			if (lifeTime < counter) {
				Destroy(gameObject);
			}
		}
	}
}
