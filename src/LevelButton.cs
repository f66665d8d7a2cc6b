/*
 * A level tile in the level-select menu. SetUp reads the stored star count and unlock state and
 * compares them with cached values. It redraws the tile only when they changed, and canReInit
 * records whether it did. Active shows the tile, refreshes the hardest-mode passed count and, for
 * the current level, starts a looping pulse and records the tile as the mode's selected button in
 * MenuController. Select passes the tile to its listener only when the level can be played.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class LevelButton : MonoBehaviour ,IButtonSelectListenner,ICleanable{
	[SerializeField]
	private int level;
	[SerializeField]
	private Image panel;
	[SerializeField]
	private Image corner;
	[SerializeField]
	private Sprite finishedSprite;
	[SerializeField]
	private Sprite defaultSprite;
	[SerializeField]
	private GameObject[] stars;
	[SerializeField]
	private Text levelText;
	[SerializeField]
	private Text playerPassedTotalText;
	public LevelData levelData;
	public LevelButton next;
	private IOnButtonSelected listenner;
	public bool isUnlocked;
	public bool isSelected;
	public bool isLatest;
	private Transform _transform;
	private Vector3 defaultScale;
	private Vector3 maxScale;
	public GameMode mode;
    private bool isInit;
    /// <summary>
    /// Starts at -1, so the first SetUp never matches the cache for any star count of zero or more,
    /// and the tile is always drawn once.
    /// </summary>
    private int totalStar=-1;
    public bool canReInit=true;


	void Awake()
	{
		_transform = transform;
		defaultScale = _transform.localScale;
		// The pulse grows the tile by 0.1 in x and y over its resting scale.
		maxScale = defaultScale + new Vector3 (0.1f, 0.1f, 0f);
	}

	public void Active(int currentLevel=1)
	{
		gameObject.SetActive (true);
		if (mode.Equals(GameMode.hardest))
		{
			try{
				// Any exception, such as an index past the array end, falls back to a fixed count
				// string.
				UpdatePlayerPassed(Controller.Instance.hardestPlayerPassedTotal[level-1]);
			}
			catch{
				UpdatePlayerPassed("2433/5394");
			}
		}
		// Progress beyond the last level selects the last tile; for example, with 100 levels a
		// currentLevel of 101 becomes 100.
		if (currentLevel > Controller.GetTotalLevel (mode)) 
		{
			currentLevel = Controller.GetTotalLevel (mode);
		}
		isSelected = currentLevel == level;
		if (isSelected) 
		{
			if(gameObject.active)StartCoroutine (PopUp ());
			MenuController.Instance.currentSelectedLevelButtons [(int)(mode)] = _transform;
		} 
		else 
		{
			_transform.localScale = defaultScale;
		}
	}

	public void Clean()
	{
		transform.localScale = defaultScale;
		if (panel.sprite != defaultSprite) 
		{
			panel.sprite = defaultSprite;
		}
		panel.color = Color.gray;
		for (int i = 0; i < 3; i++) 
		{
			stars [i].SetActive (false);
		}
	}

	public void UpdatePlayerPassed(string total)
	{
		if (mode.Equals(GameMode.hardest))
		{
			try
			{
				string[] data = total.Split('/');
				int val = int.Parse(data[0]);
				if (PrefInfo.IsThisLevelUnlocked(level, mode))
				{
					// The player's own clear is added to the shown count, so "120/500" on an
					// unlocked level shows "121/500". A malformed string is caught and logged, and
					// the text is left unchanged.
					val +=1;
				}
				playerPassedTotalText.text = val +"/"+ data[1];
			}
			catch(Exception e)
			{
				Debug.Log ("ERRRO 3058304 " + e);
			}	
		}
	}

	public void SetUp(LevelData levelData, IOnButtonSelected listenner,Color color,GameMode mode)
	{
		int totalStar = PrefInfo.GetTotalStarForLevel(levelData.level,mode);
		bool isUnlocked = PrefInfo.IsThisLevelUnlocked(levelData.level,mode);
		bool isLatest= (PrefInfo.GetSelectedLevel(mode) == level) || PrefInfo.IsThisLevelUnlocked(level-1,mode);
		// When stars, unlock state and latest flag all match the cached values, the tile keeps its
		// current look and reports that it was not reinitialised.
		if (this.totalStar == totalStar && this.isUnlocked == isUnlocked && this.isLatest == isLatest){
			canReInit = false;
			return ;
		}
		canReInit = true;
		this.totalStar =totalStar;
		this.isUnlocked = isUnlocked;
		this.isLatest = isLatest;
		this.Clean();
		this.levelData = levelData;
		this.level = levelData.level;
		this.listenner = listenner;
		this.mode = mode;
		levelText.text = level.ToString ();
		if (isUnlocked) 
		{
			panel.color = color;
			if (panel.sprite != finishedSprite) 
			{
				panel.sprite = finishedSprite;
			}
			panel.gameObject.SetActive (true);
			for(int i =0; i < totalStar; i++)
			{
				// The chapter is (level - 1) / levels per chapter. With 20 per chapter, level 21
				// gives chapter 1 and that chapter's medal color. totalStar must not exceed the
				// number of star objects.
				int chapter = (levelData.level-1)/Controller.GetTotalLevelPerChapter(mode);
				stars[i].GetComponent<Image>().color = Controller.Instance.themeMedalColors[chapter];
				stars[i].SetActive(true);
			}
		}
		else 
		{
			// A locked tile that is the selected level or follows an unlocked one takes the
			// chapter color. Any other locked tile is grayed, corner included.
			if (PrefInfo.GetSelectedLevel(mode)== level || PrefInfo.IsThisLevelUnlocked(level-1,mode)) 
			{
                if (panel.sprite != defaultSprite) 
                {
                    panel.sprite = defaultSprite;
                }
                panel.color = color;
				
			} 
			else 
			{
				if (panel.sprite != defaultSprite) 
				{
					panel.sprite = defaultSprite;
				}
				corner.color = panel.color = Color.gray;
			}
			for(int i=0; i < 3; i++)
			{
				stars [i].SetActive (false);
			}
		}
		isInit = true;
	}
	IEnumerator PopUp()
	{
		// Each cycle moves 30% of the remaining distance per frame until within 0.01, snaps, then
		// pauses 0.1 s. Clearing isSelected ends the loop after the current cycle.
		while (isSelected) 
		{
			while (_transform.localScale.x < maxScale.x -0.01f) 
			{
				_transform.localScale = Vector3.Lerp (_transform.localScale,maxScale,0.3f);
				yield return null;
			}
			_transform.localScale = maxScale;
			yield return new WaitForSeconds (0.1f);
			while (_transform.localScale.x > defaultScale.x +0.01f) 
			{
				_transform.localScale = Vector3.Lerp (_transform.localScale,defaultScale,0.3f);
				yield return null;
			}
			_transform.localScale = defaultScale;
			yield return new WaitForSeconds (0.1f);
		}
	}

	public void Select()
	{
        // Playable means unlocked, the stored selected level, or directly after an unlocked level.
        if (isUnlocked || (PrefInfo.GetSelectedLevel(mode) == level) || PrefInfo.IsThisLevelUnlocked(level - 1, mode))
        {
            isSelected = false;
            listenner.OnSelected(this);
        }
        else
        {
        }
    }
	public void Deactive()
	{
		gameObject.SetActive (false);
	}
	public void Hide()
	{
		Deactive ();
	}
	public void Show()
	{
		gameObject.SetActive (true);
	}
}
