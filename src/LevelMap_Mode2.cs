/*
 * Level goal of gathering mass of one block type. For each destroyed block of the matching type,
 * OnBlockDetroyed stores the mass value it was given and calls Check. Check refreshes the UI and
 * finishes the level once totalMass is reached. isWon keeps scoring and Finish from running twice
 * when more matching blocks are destroyed, until OnClean resets it.
 */
using UnityEngine;

public class LevelMap_Mode2 : LevelMap {
    public int totalMass = 100;
    public int totalPossibleSlice;
    public int currentTotalSlice;
    public float currentTotalMass;
    public BlockType type;

    bool isWon;

    public override void CalculateMedal()
    {
        int totalMedal = 3;

        // Same rule as the other modes: 3 medals minus extra slices, clamped to 0–2.
        int cutWrongMedal = Mathf.Clamp(currentTotalSlice - totalPossibleSlice, 0, 2);
        totalMedal -= cutWrongMedal;

        // The mass is truncated before comparing, so 99.9 counts as 99.
        if ((int)currentTotalMass < totalMass)
        {
            totalMedal = 0;
        }

        totalEarnedStar = totalMedal;

        PrefInfo.SetTotalStarForLevel(levelData.level, totalMedal, GameController.Instance.selectedLevelData.mode); 
    }

    public override bool CanSlice()
    {
        if (sliceLimit)
        {
            return currentTotalSlice < totalPossibleSlice;
        }

        return true;
    }

    public override void Check()
    {
        SetRequirement();
        if (currentTotalMass >= totalMass)
        {
            if (!isWon)
            {
                isWon = true;
                CalculateMedal();
                Finish();
            }
        }
    }

    public override void DoSlice()
    {
        if (sliceLimit)
        {
            if (currentTotalSlice < totalPossibleSlice)
            {
                currentTotalSlice += 1;
            }
        }
        else
        {
            currentTotalSlice += 1;
        }
    }

    public override void OnClean()
    {
        isWon = false;
        currentTotalSlice = 0;
        currentTotalMass = 0;
    }

    public override void SetRequirement()
    {
        GameController.Instance.ui.SetRequirement_Mode2(currentTotalSlice, totalPossibleSlice, currentTotalMass, totalMass, type, sliceLimit);

        // A one-time tutorial flag kept in PlayerPrefs, not per level.
        if (PlayerPrefs.GetInt("DidShowMode2Tut", 0) == 0)
        {
            try
            {
                Color c;
                // Theme materials are indexed by the block type's integer value.
                c = Controller.Instance.themeMaterials[(int)type].color;
                if (type.Equals(BlockType.None))
                {
                    // For BlockType.None the colour comes from the chapter: (level − 1) /
                    // totalLevelPerChapter, so with 20 levels per chapter, levels 1–20 use index 0
                    // and level 21 uses index 1.
                    c = Controller.Instance.themeMaterials[(levelData.level - 1) / (Controller.totalLevelPerChapter)].color;
                }
                Controller.Instance.messagePanel.Mode2Tut(totalMass, c);
                Controller.Instance.messagePanel.Active();
                // Set only after the panel opens. If anything above throws, the flag stays 0 and
                // the tutorial is tried again on the next SetRequirement.
                PlayerPrefs.SetInt("DidShowMode2Tut", 1);
            }
            catch
            {
                
            }
          
        }
    }

    public override void OnBlockDetroyed(Block block, float mass)
    {
        if (block.type == type)
        {
            // Replaces the total rather than adding to it, so the caller's mass value must already
            // be cumulative.
            currentTotalMass = mass;
            SoundManager.Instance.PlaySFX(SFX.magical, 0.5f);
            Check();
        }
    }

    public override void OnStarBoxDestroyed(StarBox starBox)
    {

    }
}
