/*
 * Models a speaker that pushes the player away when within 25 units while a collider stays in its
 * trigger. Every frame it reports its closeness to the player to MusicController.
 */
using System;
using UnityEngine;

[Serializable]
public class RandomSpeaker : MonoBehaviour {
	public Collider wubCol;
	public int spkrAdd = 30;
	[NonSerialized]
	public object distance;
	[NonSerialized]
	public object musicScript;
	[NonSerialized]
	public float tempSpkrAdd;
	public virtual void Awake() {
		musicScript = GameObject.Find("Main Camera").GetComponent(typeof(MusicController));
	}
	public virtual void Main() {
	}
	public virtual void OnTriggerStay(Collider wub) {
		// The distance test and push use wubCol, not the collider passed in.
		if ((wubCol.gameObject.transform.position - transform.position).magnitude < 25) {
			wubCol.gameObject.rigidbody.AddForce((50f * Vector3.Normalize(wubCol.gameObject.transform.position - transform.position)));
		}
	}
	public virtual void Update() {
		distance = (transform.position - GameObject.Find("Wub").transform.position).magnitude;
		if ((float)distance < 30) {
			// Within 30 units this gives (30 − distance) / 500, for example 0.04 at distance 10,
			// up to 0.06 at distance 0.
			tempSpkrAdd = ((30 - (float)distance) / 500);
		} else {
			tempSpkrAdd = 0;
		}
		((MusicController)GameObject.Find("Main Camera").GetComponent(typeof(MusicController))).spkrProx = tempSpkrAdd;
	}
}
