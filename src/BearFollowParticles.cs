/*
 * Switches a particle emitter on while the parent's TargetController reports state 2 and off
 * otherwise, checking again every frame; Main turns emission off.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class BearFollowParticles : MonoBehaviour
{
    public ParticleEmitter particleSystem;

    public virtual void Update()
    {
        // The parent transform must carry a TargetController, and its state is read by name at
        // runtime.
        object componentMother = RuntimeServices.Coerce(transform.parent.GetComponent(typeof(TargetController)), typeof(TargetController));
        if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(componentMother, "state"), 2))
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
