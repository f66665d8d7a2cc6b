/*
 * Holds the level maps placed as children of two holders and activates the one matching the
 * requested LevelData. Init runs once. It gathers the normal maps and then the hardest maps into
 * one list, assigns each a theme id and renames it. SetUp deactivates the previous map, picks the
 * new one by index, sets it up with this object as its finish listener and activates it. On the
 * first slice-limited level it also shows a tutorial message once. OnFinished relays each finish
 * to the listener from SetUp.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelGenerator : MonoBehaviour ,ICleanable,IOnLevelFinished {

	[SerializeField]
	private List<LevelMap> levelMaps;
	[SerializeField]
	private Transform mapHolder;
	[SerializeField]
	private Transform hardestMapHolder;
	private IOnLevelFinished listenner;
	public LevelMap selectedLevelMap;
    public LevelData selectedLeveLData;
    private bool isInit;
	void Start () {
	}

    private void Init()
    {
        if (isInit) return;
        isInit = true;
		levelMaps = new List<LevelMap> ();
		for (int i = 0; i < mapHolder.childCount; i++) 
		{
			LevelMap level = mapHolder.GetChild(i).GetComponent<LevelMap>();
			// With 20 levels per chapter, child 45 gets theme 2.
			level.themeId = i/Controller.GetTotalLevelPerChapter(GameMode.normal);
			level.gameObject.name = "Level"+(i+1);
			levelMaps.Add (level);
		}
		for (int i = 0; i < hardestMapHolder.childCount; i++) 
		{
			LevelMap level = hardestMapHolder.GetChild(i).GetComponent<LevelMap>();
			level.themeId = Controller.hardestModeID;
			level.gameObject.name = "HARDEST Level"+(i+1);
			levelMaps.Add (level);
		}
	}
	/// <summary>
	/// Sets up.
	/// </summary>
	/// <param name="listenner">Listenner.</param>
	/// <param name="levelData">Level data.</param>
	public void SetUp(IOnLevelFinished listenner,LevelData levelData)
	{
        Init();
		this.Clean ();
		this.listenner = listenner;
        selectedLeveLData = levelData;
		if (levelData.mode.Equals(GameMode.normal)) 
		{
            selectedLevelMap = levelMaps[levelData.level - 1];
        }
        else if (levelData.mode.Equals(GameMode.hardest))
        {
            // Hardest maps come after all normal ones. With 100 normal levels, hardest level 1
            // maps to index 100, which assumes the normal holder has exactly that many children.
            selectedLevelMap = levelMaps[levelData.level + Controller.GetTotalLevel(GameMode.normal) - 1];
        }
		selectedLevelMap.SetUp (levelData, this);
		selectedLevelMap.Active ();
		// The flag is stored before the message appears, so the tutorial is shown only once across
		// sessions.
		if (selectedLevelMap.sliceLimit && PlayerPrefs.GetInt ("IsSliceLitmitTutorialShown", 0) == 0) 
		{
            PlayerPrefs.SetInt("IsSliceLitmitTutorialShown", 1);
            Controller.Instance.messagePanel.SetUp (string.Empty, string.Empty, "...");
            Controller.Instance.messagePanel.MaxSliceTUt(GameController.Instance.ui.currentCut, GameController.Instance.ui.maxCut);
			Controller.Instance.messagePanel.Active ();
		}
	}

	/// <summary>
	/// Clean this.
	/// </summary>
	public void Clean()
	{
		// No map is active before the first SetUp, so the null check skips that case.
		if (selectedLevelMap != null)selectedLevelMap.Deactive ();
	}

	/// <summary>
	/// Invokes when level finished.
	/// </summary>
	/// <param name="levelMap">Level map.</param>
	/// <param name="totalStar">Total star.</param>
	public void OnFinished(LevelMap levelMap,int totalStar=0)
	{
		listenner.OnFinished (levelMap,totalStar);
	}
}
