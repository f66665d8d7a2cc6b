/*
 * Pools effect objects by EffectType and plays the firework particles. On Start it sets the static
 * Instance, collects a ParticleSystem from each child of firework, and makes 20 inactive copies of
 * each effect prefab under itself. GetEffect returns the first pooled effect whose IsActive is
 * false. When all 20 of that type are busy it returns null, so callers must handle null.
 */
using UnityEngine;
using System.Collections.Generic;


public enum EffectType
{
    Explode,
    ExplodeFirework,
    StarPopUp
}

public class EffectManager : MonoBehaviour
{
    /// <summary>
    /// Indexed by the EffectType integer value, so the order must be Explode, ExplodeFirework,
    /// StarPopUp.
    /// </summary>
    [SerializeField]
    GameObject[] effectPrefabs;

    Transform _transform;

    [SerializeField]
    Transform firework;
    [SerializeField]
    List<ParticleSystem> fireworks = new List<ParticleSystem>();

    [SerializeField]
    Dictionary<EffectType, List<EffectAbstract>> effectList = new Dictionary<EffectType, List<EffectAbstract>>();

    public static EffectManager Instance { get; set; }

    void Start()
    {
        Instance = this; 
        _transform = transform;
        Init(); 
    }

    public void FireWork()
    {
        for (int i = 0; i < fireworks.Count; i++)
        {
            fireworks[i].Play();
        }
    }

    public EffectAbstract GetEffect(EffectType type)
    {
        // Called before Start has filled the dictionary, this lookup throws KeyNotFoundException.
        List<EffectAbstract> effect = effectList[type];
        for (int i = 0; i < effect.Count; i++)
        {
            if (!effect[i].IsActive())
            {
                return effect[i];
            }
        }

        return null;
    }

    void Init()
    {
        for (int i = 0; i < firework.childCount; i++)
        {
            // Each child of firework is expected to carry a ParticleSystem; FireWork plays them
            // all together.
            fireworks.Add(firework.GetChild(i).GetComponent<ParticleSystem>());
        }

        InstantiateEffect(EffectType.Explode);
        InstantiateEffect(EffectType.ExplodeFirework);
        InstantiateEffect(EffectType.StarPopUp);
    }

    void InstantiateEffect(EffectType type)
    {
        List<EffectAbstract> listEx = new List<EffectAbstract>();
        // The pool size is fixed at 20 per type and never grows.
        for (int i = 0; i < 20; i++)
        {
            GameObject obj = Instantiate(effectPrefabs[(int)type], _transform);
            EffectAbstract abs = obj.GetComponent<EffectAbstract>();
            listEx.Add(abs);
            obj.active = false;
        }
        effectList.Add(type,listEx);
    }


}
