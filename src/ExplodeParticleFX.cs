/*
 * Same pooled particle behaviour as ExplodeFX: the effect is busy until its ParticleSystem stops,
 * and the color overload does nothing.
 */
using UnityEngine;

public class ExplodeParticleFX : EffectAbstract {
    ParticleSystem ps;

    void Awake()
    {
        ps = GetComponent<ParticleSystem>();
    }

    public override bool IsActive()
    {
        // Fetches the component lazily in case IsActive runs before Awake, as the pool may check
        // it early.
        if (ps == null)
        {
            ps = GetComponent<ParticleSystem>();
        }
        return !ps.isStopped;
    }

    public override void Active(Vector3 pos)
    {
        gameObject.active = true;
        transform.position = pos;
        ps.Play();
    }

    public override void Active(Vector3 pos, Color color)
    {
        return;
    }




    
}
