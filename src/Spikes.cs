/*
 * Damages and knocks back the player when it collides with the spikes. The player must not be
 * invincible, and NewWubController clears the invincibility it sets here after a short time.
 */
using System;
using UnityEngine;

[Serializable]
public class Spikes : MonoBehaviour {
	public Collider wubCol;
	[NonSerialized]
	public object forceDir;
	public int forceMag = 500;
	public virtual void Main() {
	}
	public virtual void OnCollisionEnter(Collision collision) {
		// Damage only applies to the player's collider within 5 units, and not during invincibility.
		NewWubController wubC = (NewWubController)GameObject.Find("Wub").GetComponent(typeof(NewWubController));
		GameObject wub = GameObject.Find("Wub");
		if (!wubC.invincible && collision.collider == wubCol) {
			if ((wub.transform.position - transform.position).magnitude < 5) {
				wubC.health = wubC.health - 30;
				wubC.invincible = true;
				// The push points from the spike toward the player, scaled by forceMag.
				forceDir = (wub.transform.position - transform.position).normalized;
				wub.rigidbody.AddForce((Vector3)forceDir * forceMag);
			}
		}
	}
}
