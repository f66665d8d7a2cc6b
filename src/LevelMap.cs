using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of the three level modes. The authored content is an inactive child kept as a template;
/// each try plays a fresh copy of it, so pieces cut in an earlier try are gone.
/// </summary>
public abstract class LevelMap : MonoBehaviour
{
    public LevelData levelData;
    public int themeId;
    public bool sliceLimit;
    /// <summary>
    /// Summed Rigidbody2D mass of the level's blocks per type. Collector divides by it.
    /// </summary>
    public Dictionary<BlockType, float> totalMass = new Dictionary<BlockType, float>();
    public int totalEarnedStar;

    [SerializeField] private GameObject content;
    private GameObject playing;
    private IOnLevelFinished listenner;

    public void SetUp(LevelData levelData, IOnLevelFinished listenner)
    {
        this.levelData = levelData;
        this.listenner = listenner;
        if (playing != null)
            Destroy(playing);
        playing = Instantiate(content, transform);
        playing.SetActive(true);

        OnClean();

        totalMass = new Dictionary<BlockType, float>();
        foreach (Block block in playing.GetComponentsInChildren<Block>(true))
        {
            if (!totalMass.ContainsKey(block.type))
                totalMass.Add(block.type, 0);
            totalMass[block.type] += block.GetComponent<Rigidbody2D>().mass;
        }

        // GetThemeColor ignores the chapter outside normal mode.
        Color color = Controller.Instance.GetThemeColor(themeId, levelData.mode);
        foreach (DeliverZone zone in playing.GetComponentsInChildren<DeliverZone>(true))
            zone.SetUp(color);

        SetRequirement();
    }

    public void Active()
    {
        gameObject.SetActive(true);
    }

    public void Deactive()
    {
        gameObject.SetActive(false);
    }

    public void Finish()
    {
        EffectAbstract effect = EffectManager.Instance.GetEffect(EffectType.ExplodeFirework);
        if (effect != null)
            effect.Active(transform.position, Controller.Instance.themeMaterials[themeId].color);
        listenner.OnFinished(this, totalEarnedStar);
    }

    public abstract void CalculateMedal();
    public abstract bool CanSlice();
    public abstract void Check();
    public abstract void DoSlice();
    public abstract void OnBlockDetroyed(Block block, float mass);
    public abstract void OnClean();
    public abstract void OnStarBoxDestroyed(StarBox starBox);
    public abstract void SetRequirement();
}
