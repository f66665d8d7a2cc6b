/*
 * Shows one chapter's summary: its name, the stars earned out of three per level, and a completion
 * mark. It also shows and hides the chapter's level buttons. SetUp reads star totals and level
 * counts for the given mode. ShowAll and HideAll check isShowing so that repeated calls do
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ChapterInfo : MonoBehaviour, ICleanable {
    [SerializeField]
    private Text chapterName;
    int chapter;
    public GameMode mode;
    public List<LevelButton> levels = new List<LevelButton>();

    [SerializeField]
    Text medalText;

    [SerializeField]
    GameObject completedMark;

    public bool isShowing = true;

    void Start()
    {

    }

    public void SetUp(int chapter, Color color, GameMode mode)
    {
        this.mode = mode;
        this.chapter = chapter;
        int totalLevelInChapter = Controller.GetTotalLevelPerChapter(mode);
        // The maximum is three stars per level, for example 28 × 3 = 84 for a normal chapter.
        medalText.text = PrefInfo.GetTotalStarForChapter(chapter, mode) + "/" + (totalLevelInChapter * 3);
        chapterName.color = color;
        // Normal chapters take their name from the theme material at chapter - 1, so chapter is
        // 1-based here. Hardest chapters get a "HARDEST" label with the number. Other modes leave
        // the text unchanged.
        if (mode.Equals(GameMode.normal))
            chapterName.text = Controller.Instance.themeMaterials[chapter - 1].name;
        else if (mode.Equals(GameMode.hardest))
            chapterName.text = "HARDEST " + chapter;

        medalText.text = PrefInfo.GetTotalStarForChapter(chapter, mode) + "/" + (totalLevelInChapter * 3);
        // The mark appears once the number of unlocked buttons reaches the mode's
        // levels-per-chapter count. If counting throws, the count reached so far is used.
        int numberOfCompletedLevel = 0;
        try
        {
            for (int i = 0; i < levels.Count; i++)
                if (levels[i].isUnlocked)
                    numberOfCompletedLevel++;
        }
        catch { }
        if (numberOfCompletedLevel >= Controller.GetTotalLevelPerChapter(mode))
            completedMark.active = true;
        else
            completedMark.active = false;
    }

    public void ShowAll() 
    {
        if (isShowing)
            return;
        isShowing = true;
        for (int i = 0; i < levels.Count; i++)
            levels[i].Show();
    }

    public void HideAll()
    {
        if (!isShowing)
            return;
        isShowing = false;
        for (int i = 0; i < levels.Count; i++)
            levels[i].Hide();
    }

    public void Clean()
    {
        
    }
}
