/*
 * Runs the player character each physics step. It counts the followers and bears whose
 * addedToCount is true, applies its own gravity, and takes a boost force from the speaker child.
 * It checks for ground by raycast, brakes while ducking, fires ripples while the mouse is held,
 * clamps speed, pins z to 0 and picks an animation. Health below zero loads Death, and passing x
 * 1770 loads GameOver. LateUpdate then snaps both arm objects onto the speaker.
 */
using System;
using UnityEngine;

[Serializable]
public class NewWubController : MonoBehaviour {
	public bool canControl = true;
	public float blastOffPower = 5f;
	[NonSerialized]
	public object boost;
	[NonSerialized]
	public bool onGround;
	[NonSerialized]
	public bool grounded;
	public float halfOfPlayerHeight = 2f;
	public int gravityStrength = 35;
	[NonSerialized]
	public int followers;
	[NonSerialized]
	public object movingLeft;
	[NonSerialized]
	public object movingRight;
	public int timer = 0;
	[NonSerialized]
	public object aniComp;
	[NonSerialized]
	public int duckTimer = 0;
	[NonSerialized]
	public object rightArm;
	[NonSerialized]
	public object leftArm;
	//health
	[NonSerialized]
	public int health = 100;
	public Vector3 oldPos = Vector3.zero;
	public bool invincible = false;
	public int inviTime = 0;
	public Transform prefab;
	public virtual void Awake() {
		aniComp = transform.Find("penguinTest");
		((Transform)aniComp).animation["Idle"].wrapMode = WrapMode.Loop;
		((Transform)aniComp).animation["Floating"].wrapMode = WrapMode.Loop;
	}
	public virtual void OnDeath() {
	}
	public virtual void shootRipple() {
		// Setting setToKill is what makes the Ripple move, grow and destroy itself; its first
		// Update also moves it onto the speaker.
		var bull = Instantiate(this.prefab) as Transform;
		((Ripple)bull.GetComponent(typeof(Ripple))).setToKill = true;
	}
	public virtual void Main() {
	}
	public virtual void FixedUpdate() {
		print(health);
		var followers = GameObject.FindGameObjectsWithTag("Follower");
		int i = 0;
		// The check is strictly below zero, so health of exactly 0 does not load Death.
		if (health < 0) {
			Application.LoadLevel("Death");
		}
		if (invincible == true) {
			// An inviTime of 0 means the timer has not started. Time.time is stored truncated to
			// whole seconds, so invincibility set at 7.9 s gives inviTime 7 and ends after 9.0 s,
			// lasting between one and two seconds.
			if (inviTime == 0) {
				inviTime = (int)Time.time;
			} else if (Time.time > inviTime + 2) {
				inviTime = 0;
				invincible = false;
			}
		}
		// The total counts both followers and defeated bears, and ScoreInfo reads it.
		foreach (var f in followers) {
			if (object.Equals(((FollowerController)f.GetComponent(typeof(FollowerController))).addedToCount, true)) {
				i += 1;
			}
		}
		var targets = GameObject.FindGameObjectsWithTag("Bear");
		foreach (var t in targets) {
			if (object.Equals(((TargetController)t.GetComponent(typeof(TargetController))).addedToCount, true)) {
				i += 1;
			}
		}
		this.followers = i;
		rigidbody.AddForce((Vector3.down * gravityStrength));
		var speaker = (WubSpkrController)transform.Find("Spkrs").GetComponent(typeof(WubSpkrController));
		// The speaker's direction is normalized and scaled by its power. TargetController reads
		// boost to push bears.
		boost = ((Vector3.Normalize(speaker.boostDir)) * speaker.power);
		var isClose = speaker.closeEnough;
		// The raycast hits only objects on layer 8.
		int layerMask = 1 << 8;
		if (Physics.Raycast(transform.position, Vector3.down, halfOfPlayerHeight, layerMask)) {
			onGround = true;
		} else {
			onGround = false;
		}
		if (Input.GetButton("Vertical") && onGround) {
			grounded = true;
		} else {
			grounded = false;
		}
		if (grounded) {
			// Dividing by 1.03 every step makes ducking on ground act as a brake.
			rigidbody.velocity = rigidbody.velocity / 1.03f;
		}
		if (Input.GetMouseButton(0)) {
			// Firing every fifth step gives one ripple per five physics steps while the button is
			// held.
			if (timer % 5 == 0) {
				shootRipple();
			}
			if (canControl && isClose && grounded == false) {
				rigidbody.AddForce((Vector3)boost);
			}
		}
		// Speed is capped at 85 while keeping direction.
		if (rigidbody.velocity.magnitude > 85) {
			rigidbody.velocity = rigidbody.velocity.normalized * 85;
		}
		rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
		// Movement stays in the z = 0 plane whatever forces or collisions do.
		transform.position = new Vector3(transform.position.x, transform.position.y, 0);
		if (transform.position.x > 1770) {
			Application.LoadLevel("GameOver");
		}
		// duckTimer counts consecutive ducked steps. The first step starts Ducking and later steps
		// blend to Ducked.
		if (grounded) {
			duckTimer = duckTimer + 1;
		} else {
			duckTimer = 0;
		}
		if (grounded) {
			if (duckTimer <= 1) {
				((Transform)aniComp).animation.CrossFade("Ducking");
			}
			if (duckTimer > 1) {
				((Transform)aniComp).animation.CrossFade("Ducked", 0.3f);
			}
		}
		if (!grounded) {
			// An x speed of exactly ±15 matches none of these branches, so the current clip
			// continues. Idle is requested last, on ground below speed 5.
			if (rigidbody.velocity.x < 15 && rigidbody.velocity.x > -15) {
				((Transform)aniComp).animation.CrossFade("Floating", 0.2f);
			}
			if (rigidbody.velocity.x > 15) {
				((Transform)aniComp).animation.CrossFade("Forward");
			}
			if (rigidbody.velocity.x < -15) {
				((Transform)aniComp).animation.CrossFade("Backward");
			}
			if (onGround && rigidbody.velocity.magnitude < 5) {
				((Transform)aniComp).animation.CrossFade("Idle");
			}
		}
		oldPos = transform.position;
		// timer counts physics steps. ScoreInfo divides it by 60.
		timer = timer + 1;
	}
	/// <summary>
	/// In LateUpdate, after animation has posed the model, both arms are placed at the speaker's
	/// position.
	/// </summary>
	public virtual void LateUpdate() {
		rightArm = GameObject.Find("RightArm");
		var rightPos = GameObject.Find("Spkrs").transform.position;
		((GameObject)rightArm).transform.position = rightPos;
		leftArm = GameObject.Find("LeftArm");
		var leftPos = GameObject.Find("Spkrs").transform.position;
		((GameObject)leftArm).transform.position = leftPos;
	}
}
