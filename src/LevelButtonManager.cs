/*
 * Builds and refreshes the level-select grid for the normal and hardest modes. InitButtons runs
 * once, on the first SetUp. It fills one holder per mode with chapter headers and rows of buttons,
 * links each button to the one after it, and records each mode's content height. SetUp then
 * restyles every button from the given Data and activates those in chapters flagged as showing.
 * SetHolder slides the chosen mode's holder in, slides the others out, and resizes the content.
 * Selecting a button reaches OnSelected, which starts that level through Controller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LevelButtonManager : MonoBehaviour ,ICleanable,IOnButtonSelected
{
    [SerializeField]
    private GameObject levelButtonPrefab;
    [SerializeField]
    private GameObject chapterPrefab;

	[SerializeField]
	private GameObject levelHardestButtonPrefab;
	/// <summary>
	/// The buttons.
	/// </summary>
	[SerializeField]
    private List<List<LevelButton>> buttons;
    [SerializeField]
	public List<List<ChapterInfo>> chapters;
    [SerializeField]
	private Transform[] holders;
	[SerializeField]
	private RectTransform _transform;
	[SerializeField]
	private Data[] data;
    [SerializeField]
    private LevelData lastSelectedLevel;

	private GameMode currentGameMode;
	private float[] modeHolderHeight;
    private bool isInit;
    /// <summary>
    /// totalMode sets the loop bounds in SetUp and Clean and the size of modeHolderHeight, so only
    /// the first two of the three lists built in InitButtons are ever filled.
    /// </summary>
    private int totalMode = 2;
    private bool firstAppear = true;

	void Start()
	{
	}

	/// <summary>
	/// Inits the buttons.
	/// </summary>
	private void InitButtons()
	{
        if (isInit) return;
        isInit = true;
		buttons = new List<List<LevelButton>>();
		chapters = new List<List<ChapterInfo>>();
        buttons.Add(new List<LevelButton>());
        buttons.Add(new List<LevelButton>());
		buttons.Add(new List<LevelButton>());
        chapters.Add(new List<ChapterInfo>());
        chapters.Add(new List<ChapterInfo>());
		chapters.Add(new List<ChapterInfo>());
        modeHolderHeight = new float[totalMode];
            InitNormalMode();
            InitHardestMode();

		holders [0].gameObject.SetActive (true);
		holders [1].gameObject.SetActive (false);
        currentGameMode = GameMode.normal;
		// Width is fixed at 170. Height is the mode's recorded height plus 50, so a recorded 1000
		// gives 1050.
		_transform.sizeDelta = new Vector2 (170f,Mathf.Abs(modeHolderHeight[(int)(currentGameMode)])+50f);
        ShowChapter(0,(int)(currentGameMode));
	}

    /// <summary>
    /// Inits the normal mode.
    /// </summary>
    private void InitNormalMode()
    {
        Transform hdr = holders[0];
        float x = -4.1f;
        float y = 0f;
        int totalChapter = Controller.GetTotalChapter(GameMode.normal);
        int btnPerHolder = 4;
        int totalLevelPerChapter = Controller.GetTotalLevelPerChapter(GameMode.normal);
        // This is a row count; with 20 levels per chapter and 4 buttons per row, integer division
        // gives 5 rows.
        int btnPerChapter = (totalLevelPerChapter / btnPerHolder);
        List<ChapterInfo> chs = chapters[0];
        List<LevelButton> lbs = buttons[0];
        for (int i = 0; i < totalChapter; i++)
        {
            GameObject obj_ch = Instantiate(this.chapterPrefab, hdr);
            x = 0;
            Transform ch_tf = obj_ch.transform;
            // Layout runs downward. A header takes 45 units, each row 60, and each chapter ends
            // with a further 60. A 5-row chapter starting at y 0 has rows at -45 through -285 and
            // leaves y at -405.
            ch_tf.localPosition = new Vector3(x, y);
            ChapterInfo m_ch = obj_ch.GetComponent<ChapterInfo>();
            m_ch.SetUp(i + 1, Controller.Instance.themeMaterials[i].color, GameMode.normal);
            chs.Add(m_ch);
            y -= 45f;
            for (int j = 0; j < btnPerChapter; j++)
            {
                x = -4.4f;
                for (int k = 0; k < btnPerHolder; k++)
                {
                    GameObject obj_level = Instantiate(this.levelButtonPrefab, hdr);
                    Transform t_level = obj_level.transform;
                    t_level.localPosition = new Vector3(x, y);
                    LevelButton lvbtn = obj_level.GetComponent<LevelButton>();

                    m_ch.levels.Add(lvbtn);
                    // Chains the previous button to this one, so the buttons form a list in level
                    // order.
                    if (lbs.Count > 0) lbs[lbs.Count - 1].next = lvbtn;

                    lbs.Add(lvbtn);
                    // Buttons stay hidden until SetUp calls Active for a showing chapter.
                    lvbtn.Deactive();
                    x += 60f;
                    // Once the mode's total level count is reached, this check and the two below
                    // exit the row, chapter and outer loops, even partway through a row.
                    if (lbs.Count >= Controller.GetTotalLevel(GameMode.normal))
                        break;
                }
                if (lbs.Count >= Controller.GetTotalLevel(GameMode.normal))
                    break;
                y -= 60f;
            }
            y -= 60f;

            if (lbs.Count >= Controller.GetTotalLevel(GameMode.normal))
                break;
        }
        // The recorded height is the absolute final y plus 50; SetHolder and InitButtons add
        // another 50 when sizing.
        modeHolderHeight[0]= Mathf.Abs(y)+50f;
    }

    /// <summary>
    /// Inits the hardest mode.
    /// </summary>
    private void InitHardestMode()
    {
        Transform hdr = holders[1];
        float x = -4.1f;
        float y = 0f;
        int totalChapter = Controller.GetTotalChapter(GameMode.hardest);
        int btnPerHolder = 3;
        int totalLevelPerChapter = Controller.GetTotalLevelPerChapter(GameMode.hardest);
        int btnPerChapter = (totalLevelPerChapter / btnPerHolder);

        List<ChapterInfo> chs = chapters[1];
        List<LevelButton> lbs = buttons[1];
        for (int i = 0; i < totalChapter; i++)
        {
            GameObject obj_ch = Instantiate(this.chapterPrefab, hdr);
            x = 0;
            Transform ch_tf = obj_ch.transform;
            ch_tf.localPosition = new Vector3(x, y);
            ChapterInfo m_ch = obj_ch.GetComponent<ChapterInfo>();
            // Every hardest chapter uses the single hardest theme color, with 3 buttons per row
            // spaced 80 apart.
            m_ch.SetUp(i + 1, Controller.Instance.themeMaterials[Controller.hardestModeID].color, GameMode.hardest);
            chs.Add(m_ch);
            y -= 45f;
            for (int j = 0; j < btnPerChapter; j++)
            {
                x = -4.4f;
                for (int k = 0; k < btnPerHolder; k++)
                {
                    GameObject obj_level = Instantiate(this.levelHardestButtonPrefab, hdr);
                    Transform t_level = obj_level.transform;
                    t_level.localPosition = new Vector3(x, y);
                    LevelButton lvbtn = obj_level.GetComponent<LevelButton>();
                    m_ch.levels.Add(lvbtn);
                    if (lbs.Count > 0) lbs[lbs.Count - 1].next = lvbtn;

                    lbs.Add(lvbtn);
                    lvbtn.Deactive();
                    x += 80f;
                    if (lbs.Count >= Controller.GetTotalLevel(GameMode.hardest))
                        break;
                }
                if (lbs.Count >= Controller.GetTotalLevel(GameMode.hardest))
                    break;
                y -= 60f;
            }
            y -= 60f;

            if (lbs.Count >= Controller.GetTotalLevel(GameMode.hardest))
                break;
        }
        modeHolderHeight[1] = Mathf.Abs(y)+50f;
    }
	/// <summary>
	/// Hides the holder.
	/// </summary>
	/// <returns>The holder.</returns>
	/// <param name="_transform">Transform.</param>
	private IEnumerator HideHolder(Transform _transform)
	{
		Vector2 to = new Vector2 (-405f,0f);
		// The target lies past the -400 threshold so that the 30% per-frame lerp crosses it in a
		// finite number of frames. It then snaps to -400 and disables the holder.
		while (_transform.localPosition.x > -400f) 
		{
			_transform.localPosition = Vector3.Lerp (_transform.localPosition,to,0.3f);
			yield return null;
		}
		_transform.localPosition = new Vector3 (-400, 0);
		_transform.gameObject.SetActive (false);
	}

	/// <summary>
	/// Shows the holder.
	/// </summary>
	/// <returns>The holder.</returns>
	/// <param name="_transform">Transform.</param>
	private IEnumerator ShowHolder(Transform _transform)
	{
		_transform.gameObject.SetActive (true);
		Vector2 from = new Vector2 (400f,0f);
		Vector2 to = new Vector2 (-5f,0f);
		_transform.localPosition = from;
		// The holder enters from x 400 toward -5 and snaps to 0 once x is no longer positive.
		while (_transform.localPosition.x > 0) 
		{
			_transform.localPosition = Vector3.Lerp (_transform.localPosition,to,0.3f);
			yield return null;
		}
		_transform.localPosition = new Vector3 (0, 0);
	}

	/// <summary>
	/// Sets the holder.
	/// </summary>
	/// <param name="mode">Mode.</param>
	public void SetHolder(GameMode mode)
	{
		currentGameMode = mode;
		for (int i = 0; i < holders.Length; i++) 
		{
			// All other holders slide out at the same time as the chosen one slides in.
			if (i != (int)(mode))
			{
				StartCoroutine(HideHolder (holders [i]));
			}
		}
		StartCoroutine (ShowHolder (holders [(int)(mode)]));
		_transform.sizeDelta = new Vector2 (170f,Mathf.Abs(modeHolderHeight[(int)(mode)])+50f);
		ShowChapter (0,(int)(mode));
	}
	/// <summary>
	/// Sets all buttons.
	/// </summary>
	/// <param name="data">Data.</param>
	public void SetUp(Data[] data)
	{
        // InitButtons returns at once after the first call, so repeated SetUp calls reuse the same
        // buttons.
        InitButtons();
		this.data = data;
		this.Clean ();
		for (int h = 0; h < totalMode; h++) 
		{
			int k = 0;
			// The next level to play is one past the finished count; Active clamps it to the
			// mode's total.
			int level = PrefInfo.GetTotalFinishedLevel ((GameMode)h)+1;
			// Despite its name, this holds levels per chapter. With 20, button index 25 gives j 26
			// and chapter k 1.
			int totalChapter = Controller.GetTotalLevelPerChapter ((GameMode)h);
			#region SetButtonAsFinished
			// data[h].Count() must not exceed the number of buttons built for that mode.
			for (int i = 0; i < data [h].Count(); i++) 
			{
				LevelButton lvbtn = buttons [h] [i];
				int j = i + 1;
				k = (j-1) / totalChapter;
				if (h == 0) 
				{
					lvbtn.SetUp (data [h].Get (j), this, Controller.Instance.themeMaterials [k].color, (GameMode)h);
				} 
				else if (h == 1) 
				{
					lvbtn.SetUp (data [h].Get (j), this, Controller.Instance.themeMaterials [Controller.hardestModeID].color, (GameMode)h);
				}
				// Only buttons in chapters flagged isShowing are activated here; the rest stay
				// hidden.
				if (chapters [h] [k].isShowing)
					lvbtn.Active (level);
			}
			#endregion
			for (int c = 0; c < chapters [h].Count; c++)
				chapters [h] [c].SetUp (c + 1, Controller.Instance.themeMaterials [h == 0 ? c : Controller.hardestModeID].color, (GameMode)h);
		}
	}

	public void Clean()
	{
        for (int h = 0; h < totalMode; h++)
        {
            for (int i = 0; i < chapters[h].Count; i++)
            {
                chapters[h][i].Clean();
            }
        }
	}

	public void ShowChapter(int chapter,int mode=0)
	{
		for (int i = 0; i < chapters[mode].Count; i++) 
		{
			// Shows chapter indexes from chapter - 1 to chapter + 2 and hides the rest. Chapter 0
			// shows indexes 0 to 2; chapter 3 shows 2 to 5.
			if (i >= chapter - 1 && i <= chapter + 2)
			{
				chapters[mode][i].ShowAll();
			}
			else 
			{
				chapters[mode][i].HideAll();
			}
		}
	}

    public void OnSelected(IButtonSelectListenner obj)
    {
        // The cast assumes only LevelButton instances report to this listener.
        LevelButton lvbtn = (LevelButton)obj;
        lastSelectedLevel = lvbtn.levelData;
        Controller.Instance.ActiveGame(lastSelectedLevel);
    }
}
