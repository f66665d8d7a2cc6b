/*
 * Level goal of destroying star boxes. Each destroyed box starts a coroutine that waits about 1.7
 * seconds and then counts the box through Check. The level finishes when the count equals
 * totalStarBox exactly. OnClean resets the counters and sets cleaning, and a coroutine that sees
 * cleaning during its wait quits without counting.
 */
using UnityEngine;
using System.Collections;

public class LevelMap_Mode3 : LevelMap {

    public int totalStarBox = 1;
    public int totalPossibleSlice;
    public int currentTotalSlice;
    public int currentTotalStarBox;


    bool cleaning;

    public override void CalculateMedal()
    {
        int totalMedal = 3;

        // Same medal rule as the other modes: 3 minus extra slices, clamped to 0–2, and 0 if any
        // star box is missing.
        int cutWrongMedal = Mathf.Clamp(currentTotalSlice - totalPossibleSlice, 0, 2);
        totalMedal -= cutWrongMedal;

        if (currentTotalStarBox < totalStarBox)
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
        currentTotalStarBox += 1;
        SetRequirement();
        // Exact equality: once the count passes totalStarBox, later boxes never finish the level
        // again.
        if (currentTotalStarBox == totalStarBox)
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

    public override void OnClean()
    {
        cleaning = true;
        currentTotalSlice = 0;
        currentTotalStarBox = 0;
    }

    public override void SetRequirement()
    {
        GameController.Instance.ui.SetRequirement_Mode3(currentTotalSlice, totalPossibleSlice, currentTotalStarBox, totalStarBox, sliceLimit);
    }

    public override void OnBlockDetroyed(Block block, float mass)
    {


    }

    public override void OnStarBoxDestroyed(StarBox starBox)
    {
        // The count is delayed instead of being made right away, so a reset during the wait can
        // cancel it.
        StartCoroutine(Checking());  
    }
    



    IEnumerator Checking()
    {
      
        // Clears the flag at start, so only a reset that happens during this wait stops it.
        cleaning = false;
        float timer = 1.7f;
        while (timer > 0)
        {
            if (cleaning)
            {
                yield break;
            }
            // Time.deltaTime is scaled time, so the wait stretches with Time.timeScale and never
            // ends while it is 0.
            timer -= Time.deltaTime;
            yield return null;
        }
        Check(); 
       
    }
}
