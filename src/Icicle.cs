using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class Icicle : MonoBehaviour
{
    public RaycastHit hitInfo;
    [System.NonSerialized]
    public bool isHit;
    [System.NonSerialized]
    public int state;
    public float halfOfIcicleHeight;
    public bool wubHit;
    [System.NonSerialized]
    public float velocity;
    [System.NonSerialized]
    public object prevPos;
    [System.NonSerialized]
    public object velDir;
    [System.NonSerialized]
    public int health;
    [System.NonSerialized]
    public object wubMask;
    [System.NonSerialized]
    public float roarTimer;
    [System.NonSerialized]
    public float inBetweenTimer;
    [System.NonSerialized]
    public object randNum1;
    [System.NonSerialized]
    public object randNum2;
    [System.NonSerialized]
    public object randNum3;
    [System.NonSerialized]
    public object randNum4;
    [System.NonSerialized]
    public object randNum5;
    [System.NonSerialized]
    public object randNum6;
    public Collider wubCol;
    public AudioSource collisionSound;
    public AudioSource fallingIce;

    /// <summary>
    /// 100 is exactly the amount one speaker hit removes.
    /// </summary>
    public Icicle()
    {
        halfOfIcicleHeight = 1.5f;
        health = 100;
    }

    /// <summary>
    /// Only a falling icicle that touches the Wub's collider does harm. It takes 30 health, sets
    /// invincible, then destroys itself so it hits once.
    /// </summary>
    public virtual void OnCollisionEnter(Collision collision)
    {
        if (state == 1 && collision.collider == wubCol)
        {
            wubHit = true;
            object componentWub = RuntimeServices.Coerce(
                GameObject.Find("Wub").GetComponent(typeof(NewWubController)),typeof(NewWubController));
            // Health is read and written by name, so the Wub's health drops from 70 to 40 on a
            // single strike.
            RuntimeServices.SetProperty(
                    componentWub,
                    "health",
                    RuntimeServices.InvokeBinaryOperator(
                        "op_Subtraction",
                        UnityRuntimeServices.GetProperty(componentWub, "health"),
                        30));
            RuntimeServices.SetProperty(componentWub, "invincible", true);
            collisionSound.Play();
            Destroy(gameObject);
        }
    }

    public virtual void FixedUpdate()
    {
        // 256 is 1 << 8, so the landing raycast sees only layer 8.
        int mask = 256;
        Vector3 wubPosition = GameObject.Find("Wub").transform.position;
        object componentSpeaker = RuntimeServices.Coerce(GameObject.Find("Spkrs").GetComponent(typeof(WubSpkrController)), typeof(WubSpkrController));

        // The state check makes the fall begin only once; later steps at zero health change
        // nothing here.
        if (health <= 0)
        {
            if (state == 0)
            {
              state = 1;
              rigidbody.useGravity = true;
              rigidbody.detectCollisions = true;
              fallingIce.Play();
            }
        }
        else
        {
            // Keeping gravity off while health is positive holds the icicle in place.
            rigidbody.useGravity = false;
        }

        if (state == 0)
        {
            // Fires once the Wub is less than 10 units short of the icicle's x or beyond it; an
            // icicle at x = 50 starts to fall when the Wub passes x = 40.
            if (transform.position.x - 10 < wubPosition.x)
                health = 0;
            // One hit removes the full 100 health, and the fall starts at the top of the next
            // step.
            if (Input.GetMouseButton(0))
                if
                    (
                    RuntimeServices.EqualityOperator
                        (collider,
                         UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(componentSpeaker, "hitInfoI"),
                                                          "collider")) ||
                    RuntimeServices.EqualityOperator
                        (collider,
                         UnityRuntimeServices.GetProperty(
                             UnityRuntimeServices.GetProperty(componentSpeaker, "hitInfoIL"), "collider")) ||
                    RuntimeServices.EqualityOperator
                        (collider,
                         UnityRuntimeServices.GetProperty(
                             UnityRuntimeServices.GetProperty(componentSpeaker, "hitInfoIR"), "collider"))
                    )
                    health = health - 100;
        }

        // Casts halfOfIcicleHeight (1.5 by default) downward from the icicle's position, finding
        // layer 8 objects within that distance.
        if (state == 1 && Physics.Raycast(transform.position, Vector3.down, halfOfIcicleHeight, mask))
        {
            state = 2;
            collisionSound.Play();
        }

        // Landing and destruction happen in the same step.
        if (state == 2)
            Destroy(gameObject);
    }

    public virtual void Main()
    {
        prevPos = transform.position;
    }
}
