/*
 * Level goal of collecting stars. Each Check call counts one star, and once totalStar is reached
 * it scores the medal and finishes the level. DoSlice counts slices. When sliceLimit is set,
 * CanSlice refuses once totalPossibleSlice is used up.
 */
using UnityEngine;

public class LevelMap_Mode1 : LevelMap {

    public int totalStar = 1;

    public int totalPossibleSlice = 1;
    public int currentTotalSlice;
    public int currentTotalStar;

    public override void CalculateMedal()
    {
        int totalMedal = 3;

        // Each slice over the allowance costs a medal, at most two. With an allowance of 2, 3
        // slices leave 2 medals and 6 slices leave 1. Under sliceLimit the count never exceeds the
        // allowance, so the medal stays at 3.
        int cutWrongMedal = Mathf.Clamp(currentTotalSlice - totalPossibleSlice, 0, 2);
        totalMedal -= cutWrongMedal;

        // Too few stars means 0 medals, whatever the slice count.
        if (currentTotalStar < totalStar)
        {
            totalMedal = 0;
        }

        totalEarnedStar = totalMedal;


        // Saved under this level's number but with the mode of GameController's selected level.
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
        // Every call counts one star, so callers must call it once per collected star.
        currentTotalStar += 1;
        SetRequirement();

        if (currentTotalStar >= totalStar)
        {
            CalculateMedal();
            Finish();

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

    public override void OnBlockDetroyed(Block block, float mass)
    {
        
    }

    public override void OnClean()
    {
        currentTotalSlice = 0;
        currentTotalStar = 0;
    }

    public override void OnStarBoxDestroyed(StarBox starBox)
    {
    }

    public override void SetRequirement()
    {
        GameController.Instance.ui.SetRequirement_Mode1(currentTotalSlice, totalPossibleSlice, currentTotalStar, totalStar, sliceLimit);
    }
}
