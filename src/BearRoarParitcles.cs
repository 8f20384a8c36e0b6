/*
 * Switches a particle emitter on while the parent's TargetController has roaring set to true and
 * off otherwise, checking again every frame; Main turns emission off.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class BearRoarParitcles : MonoBehaviour
{
    public ParticleEmitter particleSystem;

    public virtual void Update()
    {
        object componentMother = RuntimeServices.Coerce(transform.parent.GetComponent(typeof(TargetController)), typeof(TargetController));

        // Any value other than true, including a missing roaring value, leaves emission off.
        if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(componentMother, "roaring"), true))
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
        particleSystem.emit = false;
    }
}
