/*
 * Controls a bear enemy with state 0, patrolling, and state 2, defeated. While patrolling it walks
 * between bounds set around its spawn x and roars in cycles, pushing a close player it faces.
 * Speaker hits while the mouse is held push it and cost health. At zero health it switches once to
 * state 2 and sets addedToCount, which NewWubController counts. It then turns kinematic, recedes
 * in z, shrinks, and drifts after the player while spinning.
 */
using System;
using UnityEngine;

[Serializable]
public class TargetController : MonoBehaviour {
	[NonSerialized]
	public int state;
	[NonSerialized]
	public float velocity;
	[NonSerialized]
	public object prevPos;
	[NonSerialized]
	public object velDir;
	[NonSerialized]
	public int health = 100;
	public int roarDuration = 180;
	public int timeBetweenRoars = 120;
	public float walkingSpeed = 10f;
	public float patrolRange = 20f;
	[NonSerialized]
	public float roarTimer;
	[NonSerialized]
	public float inBetweenTimer;
	[NonSerialized]
	public bool roaring;
	[NonSerialized]
	public float halfOfBearLength = 7.5f;
	[NonSerialized]
	public float halfOfBearHeight = 4.8f;
	[NonSerialized]
	public bool facingLeft = true;
	[NonSerialized]
	public bool facingWub = true;
	[NonSerialized]
	public object randNum1;
	[NonSerialized]
	public object randNum2;
	[NonSerialized]
	public object randNum3;
	[NonSerialized]
	public object randNum4;
	[NonSerialized]
	public object randNum5;
	[NonSerialized]
	public object randNum6;
	[NonSerialized]
	public object addedToCount;
	[NonSerialized]
	public Vector3 leftBound = Vector3.zero;
	[NonSerialized]
	public Vector3 rightBound = Vector3.zero;
	[NonSerialized]
	public int walkingDir;
	[NonSerialized]
	public object aniComp;
	public AudioSource roar;
	public virtual void Awake() {
		// These per-bear random values are used only in state 2. The first three are spin rates in
		// degrees per second, the fourth is a lerp rate, and the last two are x and y offsets from
		// the player. The int Range excludes its maximum.
		randNum1 = UnityEngine.Random.Range(-100, 100);
		randNum2 = UnityEngine.Random.Range(-100, 100);
		randNum3 = UnityEngine.Random.Range(-100, 100);
		randNum4 = UnityEngine.Random.Range(0.5f, 0.8f);
		randNum5 = UnityEngine.Random.Range(-15, 15);
		randNum6 = UnityEngine.Random.Range(10, 20);
		// Only the x of each bound is used.
		leftBound.x = transform.position.x - patrolRange;
		rightBound.x = transform.position.x + patrolRange;
		aniComp = transform.Find("polarBearTest");
		((Transform)aniComp).animation["Walking"].wrapMode = WrapMode.Loop;
		((Transform)aniComp).animation["Roaring"].wrapMode = WrapMode.ClampForever;
	}
	public virtual void FixedUpdate() {
		Vector3 currPos = transform.position;
		Vector3 wubPos = GameObject.Find("Wub").transform.position;
		var speaker = (WubSpkrController)GameObject.Find("Spkrs").GetComponent(typeof(WubSpkrController));
		var wubC = (NewWubController)GameObject.Find("Wub").GetComponent(typeof(NewWubController));
		var boost = wubC.boost;
		velDir = currPos - (Vector3)prevPos;
		velocity = ((Vector3)velDir).magnitude;
		// The state 2 check makes the transition happen once.
		if (state != 2 && health <= 0) {
			addedToCount = true;
			state = 2;
		}
		if (state == 0) {
			((Transform)aniComp).animation.CrossFade("Walking");
			// walkingDir 1 walks right at yaw 90, and 0 walks left at yaw 270. It starts at 0, so
			// the bear first walks left.
			if (transform.position.x < leftBound.x) {
				walkingDir = 1;
				var rightYaw = 90;
				Vector3 eulers = transform.eulerAngles;
				eulers.y = rightYaw;
				transform.eulerAngles = eulers;
			} else if (transform.position.x > rightBound.x) {
				walkingDir = 0;
				var leftYaw = 270;
				Vector3 eulers = transform.eulerAngles;
				eulers.y = leftYaw;
				transform.eulerAngles = eulers;
			}
			// facingWub is true when the player lies on the side the bear is walking toward.
			if (walkingDir == 0) {
				if (wubPos.x < transform.position.x) {
					facingWub = true;
				} else {
					facingWub = false;
				}
			}
			if (walkingDir == 1) {
				if (wubPos.x > transform.position.x) {
					facingWub = true;
				} else {
					facingWub = false;
				}
			}
			if (walkingDir == 0 && !roaring) {
				// Each step moves walkingSpeed / 100, so the default 10 gives 0.1 units per
				// physics step. Roaring stops the walk.
				var leftX = (transform.position.x - walkingSpeed / 100);
				Vector3 movedX = transform.position;
				movedX.x = leftX;
				transform.position = movedX;
			} else if (walkingDir == 1 && !roaring) {
				var rightX = (transform.position.x + walkingSpeed / 100);
				Vector3 movedX = transform.position;
				movedX.x = rightX;
				transform.position = movedX;
			}
			bool isClose;
			if (Vector3.Magnitude(currPos - wubPos) < 25) {
				isClose = true;
			} else {
				isClose = false;
			}
			// roarTimer runs 0..roarDuration inclusive, which is 181 roaring steps by default.
			// inBetweenTimer then counts to timeBetweenRoars, and both reset, starting the next
			// roar.
			if (roarTimer <= roarDuration) {
				((Transform)aniComp).animation.CrossFade("Roaring");
				roaring = true;
				if (roarTimer < 2) {
					// The sound is started while roarTimer is 0 or 1, at the start of each cycle.
					roar.Play();
				}
				if (isClose && facingWub) {
					// This pushes the player away from the bear with force 200.
					GameObject.Find("Wub").rigidbody.AddForce((-Vector3.Normalize(currPos - wubPos) * 200));
				}
				roarTimer = roarTimer + 1;
			} else {
				inBetweenTimer = inBetweenTimer + 1;
				roaring = false;
			}
			if (inBetweenTimer >= timeBetweenRoars) {
				inBetweenTimer = 0;
				roarTimer = 0;
			}
		}
		if (state != 2 && Input.GetMouseButton(0)) {
			// A hit means this collider matches any of the speaker's three hit infos. Each hit
			// step costs 5 health, so 100 health lasts 20 hit steps.
			if (this.collider == speaker.hitInfoE.collider || this.collider == speaker.hitInfoEL.collider || this.collider == speaker.hitInfoER.collider) {
				// The bear is pushed opposite the player's boost vector, scaled by 50.
				rigidbody.AddForce(-(Vector3)boost * 50);
				health = health - 5;
			}
		}
		// When defeated, physics is switched off. z rises by 0.25 per step until it reaches 5, and
		// scale drops by 0.01 per axis until z scale is 0.5 or less.
		if (state == 2) {
			roaring = false;
			rigidbody.detectCollisions = false;
			rigidbody.useGravity = false;
			rigidbody.isKinematic = true;
			if (transform.position.z < 5) {
				var newZ = (transform.position.z + 0.25f);
				Vector3 movedBack = transform.position;
				movedBack.z = newZ;
				transform.position = movedBack;
			}
			if (transform.localScale.z > 0.5f) {
				transform.localScale = transform.localScale - new Vector3(0.01f, 0.01f, 0.01f);
			}
			// Each step closes the fraction deltaTime × randNum4 of the gap. For example, 0.02 ×
			// 0.6 closes 1.2% toward the player plus offset.
			var newX = Mathf.Lerp(transform.position.x, wubPos.x + Convert.ToSingle(randNum5), Time.deltaTime * Convert.ToSingle(randNum4));
			Vector3 movedX = transform.position;
			movedX.x = newX;
			transform.position = movedX;
			var newY = Mathf.Lerp(transform.position.y, wubPos.y + Convert.ToSingle(randNum6), Time.deltaTime * Convert.ToSingle(randNum4));
			Vector3 movedY = transform.position;
			movedY.y = newY;
			transform.position = movedY;
			// Each step rotates by randNum1..3 scaled by deltaTime, in degrees.
			var rotMove = Quaternion.Euler(new Vector3(Convert.ToSingle(randNum1), Convert.ToSingle(randNum2), Convert.ToSingle(randNum3)) * Time.deltaTime);
			rigidbody.MoveRotation(rigidbody.rotation * rotMove);
		}
	}
	public virtual void Main() {
		// Main stores the current position as prevPos, and FixedUpdate measures velDir from it.
		prevPos = transform.position;
	}
}
