/*
 * Drives the level-select main menu: Awake sizes the camera and viewport for the screen's aspect
 * ratio, and SetUp loads level data and fills the labels for the selected game mode. The mode
 * buttons switch between normal and hardest mode, and hardest mode is reached through an internet
 * check. canSwapMode blocks another switch until the incoming title has finished sliding in. Each
 * frame, Update maps the scroll holder's y position to a chapter using chapterHeight, which is 525
 * in normal mode and 300 in hardest mode, and uses it to show chapters, fade the jump buttons and
 * blend the background. Show and Hide slide the whole menu in and out, and isClosing freezes the
 * background blend during the hide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuController : MonoBehaviour, ICleanable, OnBack
{
    /// <summary>
    /// Set in Awake so the menu can be reached statically.
    /// </summary>
    public static MenuController Instance;
    #region Components Reference

    //main menu title
    [SerializeField] private Text totalMedalText;
    [SerializeField] private Text currentLevelText;
    [SerializeField] private Text playButtonText;
    [SerializeField] private Text leftButtonText;
    [SerializeField] private Text rightButtonText;

    //level button manager
    [SerializeField] private LevelButtonManager levelButtonManager;

    //transform ref
    private Transform _transform;

    //exit button
    [SerializeField] private Rate exit;

    //confirm panel
    [SerializeField] private ConfirmPanel confirmPanel;

    //conncetion check
    [SerializeField] private ConnectionCheckUI connectionCheckUI;

    //rate
    [SerializeField] private Rate rate;
    #endregion

    #region Main 
    //main menu
    [SerializeField] private Transform menuHolderTransform;
    /// <summary>
    /// Entry for the current level, looked up in SetUpModeInfo from data by mode index.
    /// </summary>
    private LevelData levelData; //current Level
    /// <summary>
    /// Filled by SetUp from DataLoader. SetUpModeInfo indexes it by (int)mode, so SetUp has to run
    /// before any mode switch refreshes the labels.
    /// </summary>
    private Data[] data;//available levels
    /// <summary>
    /// Indexed by (int)mode in ShowTitle and HideTitle.
    /// </summary>
    [SerializeField] private Transform[] titles;//titles for each game mode


    //view port rect
    [SerializeField] private RectTransform rectTransform;

    //main title
    [SerializeField] private GameObject title;

    //premium button
    [SerializeField] private GameObject premiumButton;

    //no ad button
    [SerializeField] private GameObject noadButton;

    //waiting update button
    [SerializeField] private GameObject waitButton;

    [SerializeField] private GameObject comingSoonPanel;

    //"To top", "To level", "To bottom" buttons fields
    [SerializeField] private Image backToTOpImage;
    [SerializeField] private Image toLevelImage;
    [SerializeField] private Image toBottomImage;

    //background
    [SerializeField] private Image backGroundImage;

    /// <summary>
    /// Zero-based chapter of the current level, set in SetUpModeInfo. Update uses it to decide when
    /// the "to level" button lights up.
    /// </summary>
    private int currentChapter = 0; //current chapter data

    /// <summary>
    /// One more than the finished level count, clamped to the mode's total level count.
    /// </summary>
    private int currentLevel = 1;    //current level

    //mode controller
    public GameMode currentSelectedMode;

    //to pressed color and original color
    [SerializeField] private Color[] buttonColors;

    //button in play panel
    [SerializeField] private Image leftButton;
    [SerializeField] private Image middleButton;
    [SerializeField] private Image rightButton;

    private bool isConnected = false;
    /// <summary>
    /// Index 0 is the pointer target in normal mode and index 1 in hardest mode, as passed to
    /// HandPointer by HotStart and OpenHardestMode.
    /// </summary>
    public Transform[] currentSelectedLevelButtons = new Transform[3];
    /// <summary>
    /// Scroll distance per chapter: 525 in normal mode and 300 in hardest mode, so every
    /// scroll-position formula changes when the mode switches.
    /// </summary>
    private float chapterHeight = 525f;

    #endregion

    #region Check State
    /// <summary>
    /// Cleared when a mode switch starts and set again only at the end of ShowTitle. Taps during
    /// the title animation therefore fall through to ToCurrent instead of switching.
    /// </summary>
    private bool canSwapMode = true;
    /// <summary>
    /// While true, Update leaves the background color alone. Hide sets it, and HideMenu or Clean
    /// clears it.
    /// </summary>
    private bool isClosing = false;
    private bool didRate = false;
    #endregion

    #region Back Ground
    private Color currentBackGroundColor = new Color(1f, 1f, 1f, 1f);
    private Color shown = new Color(1f, 1f, 1f, 1f);
    /// <summary>
    /// The same white at alpha 0.2, used to dim a jump button that would not move the list much.
    /// </summary>
    private Color hiden = new Color(1f, 1f, 1f, 0.2f);
    /// <summary>
    /// Last chapter passed to ShowChapter. Starting at -1 makes the first Update at the top scroll
    /// position (chapter 0) call it.
    /// </summary>
    private int current = -1;
    #endregion

    #region Launch Methods

    private bool first = true;
    private bool firstAppear = true;
    void Awake()
    {
        Application.targetFrameRate = 60;
        Instance = this;
        _transform = transform; //save the transform
        // Hands this menu to BackButton as its OnBack target.
        BackButton.Instance.SetUp(this);//back to this

        //check screen resolution and adjust the camera size
        float aspec = (float)Screen.width / Screen.height;
        // The height of 406.4 stays the same for every ratio; only the width changes per branch.
        Vector2 rectSize = new Vector2(345.0f, 406.4f);
        float cameraZoom = 5;
        if (Mathf.Abs(aspec - 0.5625f) < 0.02f)
        {
            cameraZoom = 5;
            rectSize.x = 345.0f;
        }
        else if (Mathf.Abs(aspec - 0.6250f) < 0.02f)
        {
            cameraZoom = 5;
            rectSize.x = 380.0f;
        }
        else if (Mathf.Abs(aspec - 0.5000f) < 0.02f)
        {
            cameraZoom = 6.1f;
            rectSize.x = 315f;
        }
        else if (Mathf.Abs(aspec - 0.42857142857142857142857142857143f) < 0.02f)
        {
            cameraZoom = 7f;
            rectSize.x = 257.0f;
        }
        else if (Mathf.Abs(aspec - 0.46153846153846153846153846153846f) < 0.02f)
        {
            cameraZoom = 6.5f;
            rectSize.x = 277.1f;
        }
        else if (Mathf.Abs(aspec - 0.75f) < 0.02f)
        {
            cameraZoom = 5;
            rectSize.x = 450f; 
        }
        else
        {
            cameraZoom = 8f;
            rectSize.x = 257.0f;
        }
        // A larger orthographic size shows more world units vertically, so the narrower ratios
        // (0.5 and below) get larger sizes.
        Camera.main.orthographicSize = cameraZoom;
        rectTransform.sizeDelta = rectSize;

        //save button color
        buttonColors = new Color[3];
        // Indices 0 and 1 hold the active and dimmed colors that SetUpModeInfo swaps between the
        // middle and left buttons. They are read from the buttons' inspector colors at startup.
        buttonColors[0] = middleButton.color;
        buttonColors[1] = leftButton.color;
        buttonColors[2] = rightButton.color;

    }
    #endregion
    #region GameMode Related Methods

    /// <summary>
    /// Starts the title 400 units right of its resting spot and moves it 30% of the remaining
    /// distance each frame. Since 400 × 0.7^17 ≈ 0.9, it lands after about 17 frames, then snaps
    /// into place and re-enables mode swapping.
    /// </summary>
    IEnumerator ShowTitle(GameMode mode)
    {
        Transform title = titles[(int)mode];
        title.gameObject.SetActive(true);
        // The current position is taken as the resting spot, which relies on HideTitle having put
        // the title back when it finished.
        Vector3 defaultPos = title.localPosition;
        Vector3 from = defaultPos + new Vector3(400, 0);
        title.localPosition = from;
        while (title.localPosition.x > defaultPos.x + 1)
        {
            title.localPosition = Vector3.Lerp(title.localPosition, defaultPos, 0.3f);
            yield return null;
        }
        canSwapMode = true;
        title.localPosition = defaultPos;
    }

    /// <summary>
    /// Mirror of ShowTitle, sliding left by 400. Afterwards the title is deactivated and returned
    /// to its resting spot so the next ShowTitle starts from the right place.
    /// </summary>
    IEnumerator HideTitle(GameMode mode)
    {
        Transform title = titles[(int)mode];
        Vector3 defaultPos = title.localPosition;
        Vector3 to = defaultPos - new Vector3(400, 0);
        title.localPosition = defaultPos;
        while (title.localPosition.x > to.x + 1)
        {
            title.localPosition = Vector3.Lerp(title.localPosition, to, 0.3f);
            yield return null;
        }
        title.gameObject.active = false;
        title.localPosition = defaultPos;
    }

    /// <summary>
    /// Swap to left mode
    /// </summary>
    public void LeftButton()
    {
        // In normal mode the left button opens hardest mode; in hardest mode it returns to normal.
        if (currentSelectedMode.Equals(GameMode.normal))
        {
            HardestMode();
        }
        else if (currentSelectedMode.Equals(GameMode.hardest))
        {
            HotStart();
        }
    }

    /// <summary>
    /// Swap to middle mode
    /// </summary>
    public void MiddleButton()
    {
        // Calls the switch for the mode already selected, so the switch is refused and the list
        // scrolls to the current level instead. In hardest mode the connection check runs first.
        if (currentSelectedMode.Equals(GameMode.normal))
        {
            HotStart();
        }
        else if (currentSelectedMode.Equals(GameMode.hardest))
        {
            HardestMode();
        }
    }

    /// <summary>
    /// Swap to right mode
    /// </summary>
    public void RightButton()
    {
        DailyChallenge();
    }

    /// <summary>
    /// Swap to daily challenge mode
    /// </summary>
    public void DailyChallenge()
    {
        // No mode switch happens here; only the coming-soon message is shown.
        Controller.Instance.messagePanel.SetUp("COMING SOON", "MORE LEVELS, MORE FUN", "stay tuned");
        Controller.Instance.messagePanel.Active();
    }

    /// <summary>
    /// This method check unlock status
    /// Only open if unlock
    /// </summary>
    private void OpenHardestMode()
    {
        if (PrefInfo.IsHardestModeUnlocked())
        {
            // If hardest mode is already selected or a title animation is running, the list just
            // scrolls to the current level.
            if (canSwapMode && (currentSelectedMode != GameMode.hardest)) //if already set
            {
                canSwapMode = false;
                levelButtonManager.SetHolder(GameMode.hardest);
                comingSoonPanel.active = false;
                // The old title starts sliding out before currentSelectedMode changes, because
                // HideTitle indexes titles by the mode it is given.
                StartCoroutine(HideTitle(currentSelectedMode));//move current title out
                currentSelectedMode = GameMode.hardest; //switch mode
                StartCoroutine(ShowTitle(currentSelectedMode));//show new title
                chapterHeight = 300;
                HandPointer.Instance.SetPos(currentSelectedLevelButtons[1], GameMode.hardest);
                // Refreshes the level, chapter and labels for the new mode.
                SetUpModeInfo(GameMode.hardest);
                comingSoonPanel.active = true;
            }
            else
            {
                ToCurrent();
            }
        }
        else
        {
            // When hardest mode is locked, the unlock level is shown instead of switching.
            Controller.Instance.messagePanel.SetUp(
                "<size=22><color=#F94141>HARDEST MODE</color></size>" +
                "<size=15>\nwill be unlocked at </size>",
                "<size=18>LEVEL " + Controller.hardestModeUnlockLevel + "</size>",
                "keep playing to unlock");
            Controller.Instance.messagePanel.Active();
        }
        // Logged on every press, whether or not the mode opened.
        FireBaseManager.Instance.LogPressHardestMode();
    }

    //Check connection to decide if the hard mode should be active or not
    //check more frequently since sometime the connection states happen
    private void OnApplicationFocus(bool focus)
    {
        // Regaining focus in hardest mode repeats the connection check. Without a connection, the
        // message panel shows and the menu falls back to normal mode.
        if (focus && currentSelectedMode.Equals(GameMode.hardest))
        {
            StartCoroutine(MasterControl.Instance.checkInternetConnection((bool isConnected) =>
            {
                if (isConnected)
                {
                    this.isConnected = isConnected;
                }
                else
                {
                    Controller.Instance.messagePanel.Connection();
                    Controller.Instance.messagePanel.Active();
                    //go back to mormal mode
                    HotStart();
                }
            }));
        }
    }

    /// <summary>
    /// Swap to Hardest Mode
    /// </summary>
    public void HardestMode()
    {
        //Check connection first
        StartCoroutine(MasterControl.Instance.checkInternetConnection((bool isConnected) =>
        {
            if (isConnected)
            {
                this.isConnected = isConnected;
                // The per-level values are fetched before OpenHardestMode runs, whether or not the
                // mode turns out to be unlocked.
                FetchHardestPlayerPassedData();
                OpenHardestMode();
            }
            else
            {
                Controller.Instance.messagePanel.Connection();
                Controller.Instance.messagePanel.Active();
            }
        }));
    }

    /// <summary>
    /// Swap to normal mode and all variables are set
    /// </summary>
    public void HotStart()
    {
        // Switches only when not already in normal mode and no title animation is running;
        // otherwise the tap scrolls to the current level.
        if (canSwapMode && currentSelectedMode != GameMode.normal)//change holder
        {
            canSwapMode = false;
            comingSoonPanel.active = false;
            StartCoroutine(HideTitle(currentSelectedMode));//move current title out
            currentSelectedMode = GameMode.normal;
            StartCoroutine(ShowTitle(currentSelectedMode));//show new title
            chapterHeight = 525;
            HandPointer.Instance.SetPos(currentSelectedLevelButtons[0], GameMode.normal);
            SetUpModeInfo(GameMode.normal);

            // Unlike OpenHardestMode, this switches the level holder after the labels are
            // refreshed.
            levelButtonManager.SetHolder(GameMode.normal);
            comingSoonPanel.active = true;

        }
        else//back to current
        {
            ToCurrent();
        }
    }

    public void LogWaiting()
    {
        FireBaseManager.Instance.LogWaiting();
        // The wait button hides once pressed. SetUpModeInfo shows it again whenever every normal
        // level is finished.
        waitButton.active = false;
    }

    /// <summary>
    /// Each mode has their own slot of level. This method set up all needed variable according to game mode
    /// </summary>
    /// <param name="mode"></param>
    public void SetUpModeInfo(GameMode mode)//save the previous current level
    {
        // Example: 7 finished levels give level 8. With every level finished, the +1 would
        // overshoot, so the clamp keeps it at the last level.
        currentLevel = PrefInfo.GetTotalFinishedLevel(mode) + 1;
        int passed = PrefInfo.GetTotalFinishedLevel(mode);
        //clamp the level number to avoid error
        if (currentLevel > Controller.GetTotalLevel(mode))
        {
            currentLevel = Controller.GetTotalLevel(mode);
        }
        // Zero-based: with 10 levels per chapter, level 8 is chapter 0 and level 23 is chapter 2.
        currentChapter = (currentLevel - 1) / Controller.GetTotalLevelPerChapter(mode);

        levelData = data[(int)mode].Get(currentLevel);

        // Normal mode lights the middle play button and dims the left one. Hardest mode swaps the
        // two colors and relabels the left button as the way back to normal.
        if (mode.Equals(GameMode.normal))
        {
            //this is the game mode 1
            middleButton.color = buttonColors[0];//normal color
            leftButton.color = buttonColors[1];//unpressed color
            playButtonText.text = "PLAY\n<size=10><color=#D72020>(Level " + currentLevel + ")</color></size>";
            leftButtonText.text = "HARDEST\n<size=10>MODE</size>";
        }
        else if (mode.Equals(GameMode.hardest))
        {
            //this is the game mode 2, normal button turned dark
            middleButton.color = buttonColors[1];//unpressed color
            leftButton.color = buttonColors[0];//normal color
            leftButtonText.text = "NORMAL\n<size=10>MODE</size>";
            playButtonText.text = "PLAY\n<size=10><color=#FFFFFF>(Level " + currentLevel + ")</color></size>";
        }
        levelButtonManager.SetUp(data);
        totalMedalText.text = PrefInfo.GetTotalStar(mode).ToString();
        currentLevelText.text = string.Empty;
        if (mode.Equals(GameMode.normal))
        {
            // Only normal mode toggles the wait button; in hardest mode it keeps its last state.
            if (PrefInfo.GetTotalFinishedLevel(mode) == Controller.GetTotalLevel(mode))//if finish all normal level
            {
                waitButton.active = true;//show wait more for update button
            }
            else
            {
                waitButton.active = false;
            }
        }
        //pad the number with grey zeros so that all text spacing are exact the same
        if (passed == 0)
        {
            currentLevelText.text += "<color=#C0C0C0>000</color>";
            currentLevelText.text += "/" + Controller.GetTotalLevel(mode);
        }
        else
        {
            if (passed < 10)
            {
                currentLevelText.text += "<color=#C0C0C0>00</color>";
            }
            else if (passed < 100)
            {
                currentLevelText.text += "<color=#C0C0C0>0</color>";
            }
            currentLevelText.text += passed + "/" + Controller.GetTotalLevel(mode);
        }
    }

    public void SetUp()
    {
        //load needed data
        Clean();
        data = DataLoader.Instance.Load();
        // Labels are refreshed for whichever mode was selected before, so the mode is kept across
        // returns to the menu.
        SetUpModeInfo(currentSelectedMode);

        //show notification
        if (PrefInfo.IsHardestModeUnlocked() && PlayerPrefs.GetInt("DidShowHardestModeNotification", 0) == 0)
        {
            confirmPanel.Active();
            PlayerPrefs.SetInt("DidShowHardestModeNotification", 1);
        }

        //make sure mode 2 is connected
        if (currentSelectedMode.Equals(GameMode.hardest))
        {
            StartCoroutine(MasterControl.Instance.checkInternetConnection(
                (bool isConnected) =>
                {
                    if (isConnected)
                    {
                        this.isConnected = isConnected;
                    }
                    else
                    {
                        Controller.Instance.messagePanel.Connection();
                        Controller.Instance.messagePanel.Active();
                        HotStart();
                    }
                }));
        }
        HandPointer.Instance.SetPos(currentSelectedLevelButtons[(int)currentSelectedMode], currentSelectedMode);
    }

    public void FetchHardestPlayerPassedData()
    {
        try
        {
            // The list is cleared first, so a failure partway through leaves only the entries
            // copied before the exception.
            Controller.Instance.hardestPlayerPassedTotal.Clear(); //clear current data
            List<string> value = FireBaseManager.Instance.GetValue();
            // Copies one value per hardest level, in level order. A shorter list throws, and the
            // catch only logs it.
            for (int i = 1; i <= Controller.GetTotalLevel(GameMode.hardest); i++)
            {
                Controller.Instance.hardestPlayerPassedTotal.Add(value[i - 1].ToString());
            }
        }
        catch (System.Exception e)
        {
            Debug.Log("ERROR 13214215 " + e);
        }
    }
    #endregion

    private void Update()
    {
        // Scroll position of the level list. Chapter positions start at y = 360 and are
        // chapterHeight apart.
        float y = menuHolderTransform.localPosition.y;

        // The integer cast truncates toward zero. With a height of 525, y = 1000 gives 640 / 525 →
        // 1, and y = 0 gives -0.69 → 0, so chapter 0 covers y from about -165 up to 885.
        int chapter = (int)((y - 360) / chapterHeight);
        // ShowChapter is called only when the chapter changes, not every frame.
        if (current != chapter)//change chapter
        {
            current = chapter;
            levelButtonManager.ShowChapter(current, (int)currentSelectedMode);//call levelButtonManager to turn on a chapter
        }
        if (y > 400)//turn on "to top" button
        {
            backToTOpImage.color = shown;
        }
        else
        {
            backToTOpImage.color = hiden;
        }

        // The to-level button is shown when the list is more than 200 units from the current
        // level's chapter position, 360 + currentChapter × chapterHeight.
        if (y < 360 + (currentChapter * chapterHeight - 200) || y > 360 + (currentChapter * chapterHeight + 200))
        {
            toLevelImage.color = shown;
        }
        else
        {
            toLevelImage.color = hiden;
        }

        // The to-bottom button is shown until the list is within 200 units below the last
        // chapter's position.
        if (y < (360 + (Controller.GetTotalChapter(currentSelectedMode) - 1) * chapterHeight - 200))
        {
            toBottomImage.color = shown;
        }
        else
        {
            toBottomImage.color = hiden;
        }

        // Skipped while Hide's slide is running.
        if (!isClosing)
        {

            //lerp color between pass color
            try
            {
                if (currentSelectedMode.Equals(GameMode.normal))
                {
                    // Blends 5% per frame toward the visible chapter's color. A chapter outside
                    // backGroundColors throws, and the catch falls back to entry 0.
                    currentBackGroundColor = Color.Lerp(currentBackGroundColor, Controller.Instance.backGroundColors[chapter], 0.05f);
                }
                else if (currentSelectedMode.Equals(GameMode.hardest))
                {
                    // Hardest mode uses one fixed entry, with no blending.
                    currentBackGroundColor = Controller.Instance.backGroundColors[Controller.hardestModeID];
                }

            }
            catch
            {
                currentBackGroundColor = Controller.Instance.backGroundColors[0];
            }

            backGroundImage.color = currentBackGroundColor;
        }

    }

    /// <summary>
    ///  BackToTopButton
    /// </summary>
    public void BackToTop()
    {
        FireBaseManager.Instance.LogTopPress();
        StartCoroutine(ToTop());
    }

    /// <summary>
    /// BackToBottomButton
    /// </summary>
    public void GoToBottom()
    {
        FireBaseManager.Instance.LogBottomPress();
        StartCoroutine(ToBottom());
    }

    /// <summary>
    /// BackToLevel Button
    /// </summary>
    public void ToCurrent()
    {
        FireBaseManager.Instance.LogToCurrentPress();
        StartCoroutine(ToCurrentLevel());
    }

    /// <summary>
    /// Move the local position to top
    /// </summary>
    /// <returns>IEnumerator</returns>
    private IEnumerator ToTop()
    {
        // Each frame moves 30% of the remaining way to y = 0. Holding mouse button 0 cancels the
        // scroll and leaves the list where it is.
        while (menuHolderTransform.localPosition.y > 1f)//check stop
        {
            if (Input.GetMouseButton(0))//if press => stop moving
            {
                yield break;
            }
            menuHolderTransform.localPosition = Vector3.Lerp(menuHolderTransform.localPosition, Vector3.zero, 0.3f);
            yield return null;
        }
        // Snaps exactly into place once within 1 unit.
        menuHolderTransform.localPosition = Vector3.zero;
    }

    private IEnumerator ToCurrentLevel()
    {
        // One-based chapter from finished levels, clamped to the mode's chapter count. With 10 per
        // chapter, 23 finished gives chapter 3, so the target is y = 360 + 525 × 2 = 1410 in
        // normal mode.
        int currentChapter = Mathf.Clamp(PrefInfo.GetTotalFinishedLevel(currentSelectedMode) / Controller.GetTotalLevelPerChapter(currentSelectedMode) + 1
            , 1, Controller.GetTotalChapter(currentSelectedMode));
        float to = 360 + chapterHeight * (currentChapter - 1);
        Vector3 toPos = new Vector3(menuHolderTransform.localPosition.x, to);
        while (Mathf.Abs(menuHolderTransform.localPosition.y - to) > 1f)
        {
            if (Input.GetMouseButton(0))
            {
                yield break;
            }
            menuHolderTransform.localPosition = Vector3.Lerp(menuHolderTransform.localPosition, toPos, 0.3f);
            yield return null;
        }

        menuHolderTransform.localPosition = toPos;
    }


    private IEnumerator ToBottom()
    {
        // Targets the last chapter's position. With 4 chapters in normal mode that is 360 + 525 ×
        // 3 = 1935.
        int currentChapter = Controller.GetTotalChapter(currentSelectedMode);
        float to = 360 + chapterHeight * (currentChapter - 1);
        Vector3 toPos = new Vector3(menuHolderTransform.localPosition.x, to);
        while (Mathf.Abs(menuHolderTransform.localPosition.y - to) > 1f)
        {
            if (Input.GetMouseButton(0))//if press => stop moving
            {
                yield break;
            }
            menuHolderTransform.localPosition = Vector3.Lerp(menuHolderTransform.localPosition, toPos, 0.3f);
            yield return null;
        }

        menuHolderTransform.localPosition = toPos;
    }
    #region Misc
    public void Clean()
    {
        //premium button if premium not active, lock
        if (!PrefInfo.IsUsingAd())
        {
            noadButton.active = false;
            premiumButton.active = false;
        }
        else//if not
        {
            noadButton.active = true;
            premiumButton.active = true;
        }
        // Clearing isClosing lets the background blend resume.
        isClosing = false;
    }
    public void Hide()
    {
        // Only an active menu starts the slide, since a coroutine cannot start on an inactive
        // object.
        if (gameObject.active)
        {
            isClosing = true;
            StartCoroutine(HideMenu());
        }
    }

    public void Show()
    {
        Active();
        StartCoroutine(ShowMenu());
    }

    private IEnumerator HideMenu()
    {
        // Aims 50 units past the -500 stop, so the 30% steps cross it in about 7 frames from x = 0
        // instead of creeping toward it. The menu then snaps to -500 and deactivates.
        Vector2 to = new Vector2(-550, 0);
        while (_transform.localPosition.x > -500)
        {
            _transform.localPosition = Vector3.Lerp(_transform.localPosition, to, 0.3f);
            yield return null;
        }
        _transform.localPosition = new Vector3(-500, 0);
        Deactive();
        isClosing = false;
    }

    private IEnumerator ShowMenu()
    {
        Vector2 from = new Vector2(-500, 0);
        // Same overshoot: aiming at 50 makes x pass 0 about 7 frames after -500, since 550 × 0.7^7
        // < 50, and then it snaps to 0.
        Vector2 to = new Vector2(50f, 0);
        _transform.localPosition = from;
        // Only the first appearance waits 2 seconds before sliding in.
        if (firstAppear)
        {
            yield return new WaitForSeconds(2f);
            firstAppear = false;
        }
        while (_transform.localPosition.x < 0)
        {
            _transform.localPosition = Vector3.Lerp(_transform.localPosition, to, 0.3f);
            yield return null;
        }
        _transform.localPosition = new Vector3(0, 0);
        // The main title is shown only after the slide ends.
        title.active = true;
    }

    public void Active()
    {
        gameObject.SetActive(true);
    }

    public void Deactive()
    {
        gameObject.SetActive(false);
    }

    public void OnBack()
    {
        // A back press re-enables the back button and activates the object held in exit.
        BackButton.Instance.canPress = true;
        exit.Active();
    }
    #endregion

    public void Premium()
    {
        FireBaseManager.Instance.LogPressPremium();
    }
    public void RemoveAds()
    {
        MasterControl.Instance.CheckConnection();
        MasterControl.Instance.BuyNoAds();
    }

    public void ShowLeaderBoard()
    {
        MasterControl.Instance.CheckConnection();
        MasterControl.Instance.ShowLeaderBoard();
    }
}
