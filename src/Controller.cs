/*
 * The central controller of the scene. It holds global level and chapter counts and theme colors,
 * and switches between menu and gameplay. PrepareMenu shows and resets the menu and hides and
 * cleans the game. After a game it may also show the premium panel. ActiveGame hides the menu,
 * shows the game and calls PrepareGame. PrepareGame logs the level, records it as selected and
 * sets currentGameMode, then cleans, sets up and checks ads on the game controller, in that order.
 * The static helpers map a GameMode to counts.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections.Generic;

public enum LevelMapType { edge, center, trunk, cone, handLead, human, villager1, villager2, villager3, villager4, villager5, villager6, villager7, villager8, villager9, villager10, bunny1, bunny2, bunny3, bunny4, bunny5, bunny6, bunny7, bunny8, bunny9, bunny10 };

public class Controller : MonoBehaviour {
    public string json;
    /// <summary>
    /// 28 levels per chapter times 12 chapters gives totalLevel's 336. Hardest mode has one chapter
    /// of 12 levels.
    /// </summary>
    public static int totalLevelPerChapter = 28;
    public static int totalHardestLevelPerChapter = 12;
    public static int totalChapter = 12;
    public static int totalHardestChapter = 1;
    public static int totalLevel = 336;
    public static int totalHardestLevel = 12;
    /// <summary>
    /// This is the index into backGroundColors and themeMaterials used for every mode other than
    /// normal.
    /// </summary>
    public static int hardestModeID = 35;
    public static int dailyModeID = 36;
    public static int hardestModeUnlockLevel = 100;
    public static string storeLink = "https://play.google.com/store/apps/details?id=com.example.slicegame";
    public static string storeLink_IOS = "https://apps.example/app/slicegame/id0000000000";
    public static string fanpageLink = "https://www.facebook.com/examplestudio";

    public static bool TEST_MODE = false;

    public Material[] themeMaterials;
    public Color[] themeMedalColors;
    public Color[] backGroundColors;
    [SerializeField]
    public MenuController menuController;
    [SerializeField]
    public GameController gameController;
    public static Controller Instance { get; set; }

    /// <summary>
    /// Three rows of five messages each.
    /// </summary>
    public static string[,] congratTexts =new string[,]{
        {"You can do it better", "OK, Try again", "C'mon man", "Really?", "Not that good"},
        {"Pretty good", "Just a little more", "Try harder", "Nice", "Good good"},
        {"Very Niceee", "Good job", "Awesome!!", "Keep it up", "Nice moves"}
    };

    public MessagePanel messagePanel;

    public GameObject title;

    public PremiumPanel premiumPanel;

    public GameMode currentGameMode;

    void Awake()
    {
        // Instance is assigned every time, so the most recent Awake wins.
        Instance = this;
        title.active = true;
        for (int i = 0; i < backGroundColors.Length; i++)
            backGroundColors[i] += new Color(12, 12, 12, 0) / 255.0f;
        PrepareMenu(true);
    }
    public void PrepareMenu(bool first = false)
    {
        SoundManager.Instance.PlayMusic(SFX.theme);

        //Always show menu controllers
        menuController.Clean();
        menuController.Show();
        menuController.SetUp();

        //Hide gameController, but not clean (same as Close - for smooth transition)
        gameController.ui.Hide();
        gameController.Hide();
        try
        {
            // If Clean fails, the error is logged and ignored, so menu preparation continues.
            gameController.Clean();
        }
        catch
        {
            Debug.Log("ERROR 1012412");
        }
        if (!first)//if is turning from gamePlay
        {
            if (PrefInfo.IsUsingAd())
            {
                int level = this.gameController.selectedLevelData.level;
                // Thresholds are checked from highest to lowest. A match shows the panel and flags
                // that threshold and all lower ones. For example, returning at level 160 matches
                // 150 and flags 150, 90 and 30, so 90 and 30 never trigger afterwards. Each
                // threshold can show the panel at most once.
                int[] target = new int[4] { 200,150, 90, 30};
                for (int i = 0; i < target.Length; i++)
                {
                    if (level >= target[i] && PlayerPrefs.GetInt("DidShowPremiumOnLevel_" + target[i], 0) == 0)
                    {
                        premiumPanel.Active();
                        for (int j = i; j < target.Length; j++)
                        {
                            PlayerPrefs.SetInt("DidShowPremiumOnLevel_" + target[j], 1);
                        }
                    }
                }
            }
        }
    }
    public void ActiveGame(LevelData levelData)
    {
        SoundManager.Instance.PlaySFX(SFX.openGame, 1);

        //Hide all menu controllers
        menuController.Hide();

        //Always show gameController, and game screen
        gameController.Show();
        gameController.ui.Show();

        //Set up game data based on level and other IG Info
        PrepareGame(levelData);
    }

    public void PrepareGame(LevelData levelData)
    {
        FireBaseManager.Instance.LogLevel(levelData.level,levelData.mode);
        SoundManager.Instance.PauseMusic();
        PrefInfo.SetSelectedLevel(levelData.level, levelData.mode);
        currentGameMode = levelData.mode;
        gameController.Clean();
        gameController.SetUp(levelData);
        gameController.CheckAd();
    }

    /// <summary>
    /// Returns 0 for any mode other than normal and hardest, such as challenge. The two helpers
    /// below work the same way.
    /// </summary>
    public static int GetTotalLevelPerChapter(GameMode mode)
    {
        int value = 0;
        if (mode.Equals(GameMode.normal))
            value = totalLevelPerChapter;
        else if (mode.Equals(GameMode.hardest))
            value = totalHardestLevelPerChapter;

        return value;
    }
    public static int GetTotalLevel(GameMode mode)
    {
        int value = 0;
        if (mode.Equals(GameMode.normal))
            value = totalLevel;
        else if (mode.Equals(GameMode.hardest))
            value = totalHardestLevel;

        return value;
    }
    public static int GetTotalChapter(GameMode mode)
    {
        int value = 0;
        if (mode.Equals(GameMode.normal))
            value = totalChapter;
        else if (mode.Equals(GameMode.hardest))
            value = totalHardestChapter;

        return value;
    }

    /// <summary>
    /// Normal mode indexes by chapter. All other modes share the entry at hardestModeID.
    /// </summary>
    public Color GetBackGroundColor(int chapter, GameMode mode)
    {
        if (mode.Equals(GameMode.normal))
            return backGroundColors[chapter];
        else
            return backGroundColors[hardestModeID];
    }
    public Color GetThemeColor(int chapter, GameMode mode)
    {
        if (mode.Equals(GameMode.normal))
            return themeMaterials[chapter].color;
        else
            return themeMaterials[hardestModeID].color;
    }

    public List<string> hardestPlayerPassedTotal = new List<string>();
}
