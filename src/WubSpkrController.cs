/*
 * Each frame, turns the object toward the mouse cursor, projected onto the z plane at the object's
 * depth, and probes for nearby obstacles. Short rays go toward the cursor and 45 degrees to each
 * side of it. They are checked against three layer masks to set closeEnough, hittingEnemy and
 * hittingIcicle. boostDir is kept as the reverse of the cursor vector, and other code can read
 * these flags.
 */
using System;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class WubSpkrController : MonoBehaviour
{
	public float speed;

	[NonSerialized]
	public Vector3 boostDir;

	public float power;

	public int length;

	[NonSerialized]
	public bool closeEnough;

	public bool hittingEnemy;

	public bool hittingIcicle;

	public RaycastHit hitInfo;

	public RaycastHit hitInfoL;

	public RaycastHit hitInfoR;

	public RaycastHit hitInfoE;

	public RaycastHit hitInfoEL;

	public RaycastHit hitInfoER;

	public RaycastHit hitInfoI;

	public RaycastHit hitInfoIL;

	public RaycastHit hitInfoIR;

	[NonSerialized]
	public object targetVect;

	public WubSpkrController()
	{
		speed = 20f;
		boostDir = Vector3.up;
		power = 25f;
		length = 5;
	}

	public virtual void Update()
	{
		bool canBoost = true;
		// The plane has normal +z through the object, so the cursor ray meets it at the object's
		// own depth.
		Plane plane = new Plane(Vector3.forward, transform.position);
		Ray mousep = Camera.main.ScreenPointToRay(Input.mousePosition);
		float distance = 0;
		// If the cursor ray misses the plane, the rotation, boostDir and all three flags keep last
		// frame's values.
		if (plane.Raycast(mousep,out distance))
		{
			Vector3 pointOfContact = mousep.GetPoint(distance);
			Quaternion target = Quaternion.LookRotation(pointOfContact - transform.position);
			// The blend factor is 500 × deltaTime, which Slerp clamps to 1, so at any frame rate
			// below 500 fps the turn completes in one frame.
			Quaternion rotaStep = Quaternion.Slerp(transform.rotation,target,500 * Time.deltaTime);
			transform.rotation = rotaStep;
			targetVect = pointOfContact - transform.position;
			// Cross(forward, v) is v turned 90 degrees in the xy plane with the same length, so
			// v=(1,0,0) gives (1,1,0) here and (1,-1,0) below.
			object mouseStepRightp = RuntimeServices.InvokeBinaryOperator("op_Addition", targetVect, Vector3.Cross(Vector3.forward,(Vector3)targetVect));
			object mouseStepLeftp = RuntimeServices.InvokeBinaryOperator("op_Addition", targetVect, -Vector3.Cross(Vector3.forward,(Vector3)targetVect));
			// Points away from the cursor.
			boostDir = (Vector3)RuntimeServices.InvokeUnaryOperator("op_UnaryNegation", targetVect);
			// The masks are 1<<8, 1<<9 and 1<<10, so each group of rays only hits colliders on
			// layer 8, 9 or 10.
			int buildingLayer = 256;
			int enemyLayer = 512;
			int icicleLayer = 1024;
			// Comparing with canBoost (true) is just the raycast result. || stops at the first
			// hit, so later hit infos may keep old data. The | below always runs all three casts.
			if (canBoost == Physics.Raycast(transform.position,(Vector3)targetVect,out hitInfo,length,buildingLayer) || canBoost == Physics.Raycast(transform.position,(Vector3)mouseStepRightp,out hitInfoL,length,buildingLayer) || canBoost == Physics.Raycast(transform.position,(Vector3)mouseStepLeftp,out hitInfoR,length,buildingLayer))
			{
				closeEnough = true;
			}
			else
			{
				closeEnough = false;
			}
			if (canBoost == Physics.Raycast(transform.position,(Vector3)targetVect,out hitInfoE,length,enemyLayer) | canBoost == Physics.Raycast(transform.position,(Vector3)mouseStepRightp,out hitInfoEL,length,enemyLayer) | canBoost == Physics.Raycast(transform.position,(Vector3)mouseStepLeftp,out hitInfoER,length,enemyLayer))
			{
				hittingEnemy = true;
			}
			else
			{
				hittingEnemy = false;
			}
			if (canBoost == Physics.Raycast(transform.position,(Vector3)targetVect,out hitInfoI,length,icicleLayer) | canBoost == Physics.Raycast(transform.position,(Vector3)mouseStepRightp,out hitInfoIL,length,icicleLayer) | canBoost == Physics.Raycast(transform.position,(Vector3)mouseStepLeftp,out hitInfoIR,length,icicleLayer))
			{
				hittingIcicle = true;
			}
			else
			{
				hittingIcicle = false;
			}
		}
	}

	public virtual void Main()
	{
	}
}
