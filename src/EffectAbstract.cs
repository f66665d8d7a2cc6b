/*
 * Base for pooled effects: an effect counts as free while its GameObject is inactive, and Active
 * moves it before turning it on.
 */
using UnityEngine;

public abstract class EffectAbstract : MonoBehaviour {

    public virtual bool IsActive()
    {
        return gameObject.active;
    }

    public void Deactive()
    {
        gameObject.active = false;
    }

    public virtual void Active(Vector3 pos)
    {
        transform.position = pos;
        gameObject.active = true;
    }

    public abstract void Active(Vector3 pos, Color color);



}
