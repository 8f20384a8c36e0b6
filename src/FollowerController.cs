/*
 * Drives one follower body that loses health while the left mouse button is held and any of the
 * speaker's three E raycasts hits its collider. Each physics step looks up the Wub and Spkrs
 * objects by name, measures displacement from prevPos, checks for defeat, and then applies push
 * and damage. Once defeated (state 2) the body leaves physics, emits particles, backs off in z,
 * shrinks, and eases toward a random offset around the Wub while spinning. Random values rolled in
 * Awake give each follower its own offset, easing speed and spin.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class FollowerController : MonoBehaviour
{
    public RaycastHit hitInfo;
    [System.NonSerialized]
    public bool isHit;
    [System.NonSerialized]
    public int state;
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
    public int roarDuration;
    public int timeBetweenRoars;
    [System.NonSerialized]
    public float roarTimer;
    [System.NonSerialized]
    public float inBetweenTimer;
    [System.NonSerialized]
    public bool roaring;
    [System.NonSerialized]
    public float halfOfBearLength;
    [System.NonSerialized]
    public float halfOfBearHeight;
    public bool facingLeft;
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
    [System.NonSerialized]
    public object addedToCount;
    public AudioSource getOne;
    public AudioSource getTwo;

    /// <summary>
    /// Public fields set here are defaults that serialized inspector values can replace; half
    /// extents default to 7.5 by 4.8.
    /// </summary>
    public FollowerController()
    {
        health = 100;
        roarDuration = 180;
        timeBetweenRoars = 120;
        halfOfBearLength = 7.5f;
        halfOfBearHeight = 4.8f;
        facingLeft = true;
    }

    public virtual void Awake()
    {
        // Spin rates in degrees per second for x, y and z, each an integer from -100 to 99 because
        // the int overload of Random.Range excludes its maximum; randNum1 also picks the defeat
        // sound.
        randNum1 = Random.Range(-100, 100);
        randNum2 = Random.Range(-100, 100);
        randNum3 = Random.Range(-100, 100);
        // Easing factor between 0.5 and 0.8, shared by the x and y approach to the Wub.
        randNum4 = Random.Range(0.5f, 0.8f);
        // Horizontal offset from the Wub, an integer from -15 to 14, and vertical offset from 10
        // to 19.
        randNum5 = Random.Range(-15, 15);
        randNum6 = Random.Range(10, 20);
        // 1024 is 1 << 10, a mask that selects only layer 10.
        wubMask = 1024; // wub layer
        addedToCount = false;
    }

    public virtual void FixedUpdate()
    {
        var position = transform.position;
        Vector3 wubPosition = GameObject.Find("Wub").transform.position;
        // Both names are looked up every step; if Wub or Spkrs is absent, Find returns null and
        // the chained call throws.
        object componentSpeaker = RuntimeServices.Coerce(GameObject.Find("Spkrs").GetComponent(typeof(WubSpkrController)), typeof(WubSpkrController));
        object componentWub = RuntimeServices.Coerce(GameObject.Find("Wub").GetComponent(typeof(NewWubController)), typeof(NewWubController));
        object componentWubBoost = UnityRuntimeServices.GetProperty(componentWub, "boost");
        // prevPos is set only in Main, so this is the displacement from that position, and the
        // dynamic subtraction needs prevPos to hold a Vector3.
        velDir = RuntimeServices.InvokeBinaryOperator("op_Subtraction", position, prevPos);
        velocity = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(velDir, "magnitude"));
        // The state check makes defeat happen once. randNum1 = 37 plays getOne, while -4 or 0
        // plays getTwo.
        if (state != 2 && health <= 0)
        {
          if(RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", randNum1, 0)))
                getOne.Play();
          else
                getTwo.Play();
            addedToCount = true;
            state = 2;
        }

        // Damage counts only while the button is held and this collider is the one reported by
        // hitInfoE, hitInfoEL or hitInfoER.
        if (state != 2 && Input.GetMouseButton(0))
        {
            if
                (
                RuntimeServices.EqualityOperator
                    (collider, UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(componentSpeaker, "hitInfoE"), "collider")) ||
                RuntimeServices.EqualityOperator
                    (collider, UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(componentSpeaker, "hitInfoEL"), "collider")) ||
                RuntimeServices.EqualityOperator
                    (collider, UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(componentSpeaker, "hitInfoER"), "collider"))
                )
            {
                // Pushes along the negated Wub boost scaled by 50; boost must support unary minus
                // and multiplication by an int so the result can be cast to Vector3.
                rigidbody.AddForce(
                    (Vector3)
                    RuntimeServices.InvokeBinaryOperator(
                        "op_Multiply",
                        RuntimeServices.InvokeUnaryOperator("op_UnaryNegation", componentWubBoost),
                        50));
                // At 5 per step, the starting 100 health lasts 20 steps of continuous hits.
                health = health - 5;
            }
        }

        // These settings are applied every step: no collisions, no gravity, and kinematic so that
        // only the code below moves the body.
        if (state == 2)
        {
            rigidbody.detectCollisions = false;
            rigidbody.useGravity = false;
            rigidbody.isKinematic = true;
            RuntimeServices.SetProperty(GetComponent(typeof(ParticleEmitter)), "emit", true);
            // Moves 0.25 units per step until z reaches 5, so a body starting at z = 0 takes 20
            // steps.
            if (transform.position.z < 5)
            {
                var movedBack = transform.position;
                movedBack.z = transform.position.z + 0.25f;
                transform.position = movedBack;
            }

            // Shrinks every axis by 0.1 per step while z scale exceeds 33.25, stopping on the
            // first step at or below it.
            if (transform.localScale.z > 33.25f)
                transform.localScale = transform.localScale - new Vector3(0.1f, 0.1f, 0.1f);
            // Eases x toward Wub x plus randNum5 by deltaTime times randNum4 of the gap; with a
            // step of 0.02 and a factor of 0.6 that is 1.2% per step, so the body trails the Wub
            // instead of snapping to it.
            var movedX = transform.position;
            movedX.x =
                Mathf.Lerp(
                    movedX.x,
                    RuntimeServices.UnboxSingle(
                        RuntimeServices.InvokeBinaryOperator(
                            "op_Addition",
                            wubPosition.x,
                            randNum5)),
                    RuntimeServices.UnboxSingle(
                        RuntimeServices.InvokeBinaryOperator(
                            "op_Multiply",
                            Time.deltaTime,
                            randNum4)));
            transform.position = movedX;
            // Same easing for y, aimed randNum6 units above the Wub.
            var movedY = transform.position;
            movedY.y =
                Mathf.Lerp(
                    movedY.y,
                    RuntimeServices.UnboxSingle(
                        RuntimeServices.InvokeBinaryOperator(
                            "op_Addition",
                            wubPosition.y,
                            randNum6)),
                    RuntimeServices.UnboxSingle(
                        RuntimeServices.InvokeBinaryOperator(
                            "op_Multiply",
                            Time.deltaTime,
                            randNum4)));
            transform.position = movedY;
            // Scaling by deltaTime turns randNum1 to randNum3 into rates per second, so the spin
            // does not depend on step length.
            var rotMove =
                Quaternion.Euler(
                    new Vector3(
                        RuntimeServices.UnboxSingle(randNum1),
                        RuntimeServices.UnboxSingle(randNum2),
                        RuntimeServices.UnboxSingle(randNum3))*Time.deltaTime);
            rigidbody.MoveRotation(rigidbody.rotation*rotMove);
        }
    }

    public virtual void Main()
    {
        // Records the reference position for velDir; prevPos stays null until this runs.
        prevPos = transform.position;
    }
}
