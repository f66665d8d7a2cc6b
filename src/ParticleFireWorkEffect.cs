/*
 * Firework particle effect that is placed, optionally tinted, and played on request. It reports
 * itself active until the particle system has fully stopped.
 */
using UnityEngine;

/// <summary>
/// Use for the firework when next level
/// </summary>
public class ParticleFireWorkEffect : EffectAbstract
{
    private ParticleSystem ps;
    private BlockType type;

    // Use this for initialization
    private void Awake()
    {
        ps = GetComponent<ParticleSystem>();
    }

    public override bool IsActive()
    {
        // Fetches the system here too, in case IsActive runs before Awake.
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

    public override void Active(Vector3 pos, Color c)
    {
        Active(pos);
        ps.startColor = c;
    }
}
