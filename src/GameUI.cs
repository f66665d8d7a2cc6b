using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game screen's texts, hint and skip, and the player's swipe. Its object is a child of the
/// game screen, so the swipe is read only while a game shows.
/// </summary>
public class GameUI : MonoBehaviour, ICleanable
{
    public HintPanel_Stuck hintPanel_Stuck;
    /// <summary>
    /// Swipes cut only while this is true. A shown result turns it off, a new level back on.
    /// </summary>
    public bool canPress = true;
    /// <summary>
    /// Set by a shown result until the next SetUp: a panel that turns canPress back on does not reopen the ended level.
    /// </summary>
    private bool isResultShown;
    public int currentCut;
    public int maxCut;

    [SerializeField] private Text levelText;
    [SerializeField] private Text cutText;
    [SerializeField] private Text requirementText;
    [SerializeField] private ResultPanel resultPanel;

    private LevelData levelData;
    private GameObject hintLine;
    private Vector2 swipeStart;
    private bool isSwiping;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            swipeStart = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            isSwiping = true;
        }
        if (Input.GetMouseButtonUp(0) && isSwiping)
        {
            isSwiping = false;
            Slice(swipeStart, Camera.main.ScreenToWorldPoint(Input.mousePosition));
        }
    }

    /// <summary>
    /// Cuts every cutable block of the level that the swipe crosses; the swipe counts as one cut.
    /// </summary>
    private void Slice(Vector2 start, Vector2 end)
    {
        LevelMap levelMap = GameController.Instance.levelGenerator.selectedLevelMap;
        if (!canPress || isResultShown || levelMap == null || !levelMap.CanSlice())
            return;

        bool isSliced = false;
        foreach (Block block in levelMap.GetComponentsInChildren<Block>())
        {
            if (block.isCutable && block.GetComponent<Slicer2D>().Slice(start, end) != null)
                isSliced = true;
        }
        if (isSliced)
            GameController.Instance.DoSlice();
    }

    public void SetUp(LevelData levelData)
    {
        this.levelData = levelData;
        canPress = true;
        isResultShown = false;
        if (levelData.mode.Equals(GameMode.hardest))
            levelText.text = "HARDEST " + levelData.level;
        else
            levelText.text = "LEVEL " + levelData.level;

        HideHint();
        if (PrefInfo.IsHintUsedForThisLevel(levelData.level, levelData.mode))
            ShowHint();
    }

    private void SetCut(int currentCut, int maxCut, bool sliceLimit)
    {
        this.currentCut = currentCut;
        this.maxCut = maxCut;
        if (sliceLimit)
            cutText.text = currentCut + "/" + maxCut;
        else
            cutText.text = currentCut.ToString();
    }

    public void SetRequirement_Mode1(int currentCut, int maxCut, int currentStar, int totalStar, bool sliceLimit)
    {
        SetCut(currentCut, maxCut, sliceLimit);
        requirementText.text = currentStar + "/" + totalStar;
    }

    /// <summary>
    /// currentMass is the delivered percent of the type's total mass.
    /// </summary>
    public void SetRequirement_Mode2(int currentCut, int maxCut, float currentMass, int totalMass, BlockType type, bool sliceLimit)
    {
        SetCut(currentCut, maxCut, sliceLimit);
        requirementText.text = (int)currentMass + "%/" + totalMass + "%";
    }

    public void SetRequirement_Mode3(int currentCut, int maxCut, int currentBox, int totalBox, bool sliceLimit)
    {
        SetCut(currentCut, maxCut, sliceLimit);
        requirementText.text = currentBox + "/" + totalBox;
    }

    public void ShowResult(int level, int totalStar)
    {
        canPress = false;
        isResultShown = true;
        resultPanel.Active();
        resultPanel.SetUp(level, totalStar);
    }

    /// <summary>
    /// Shows the hint line. A level whose hint is not used yet takes a stored hint, or with none
    /// left asks for a rewarded ad.
    /// </summary>
    public void Hint()
    {
        if (PrefInfo.IsHintUsedForThisLevel(levelData.level, levelData.mode))
        {
            ShowHint();
        }
        else if (PrefInfo.GetTotalHint() > 0)
        {
            PrefInfo.SetTotalHint(PrefInfo.GetTotalHint() - 1);
            PrefInfo.SetLevelHint(levelData.level, levelData.mode);
            FireBaseManager.Instance.LogUseHint(levelData.level);
            ShowHint();
        }
        else
        {
            GetMoreHint();
        }
    }

    /// <summary>
    /// The hint line is the child of the level's map named "LEVEL n", as hintmaker names it.
    /// </summary>
    private void ShowHint()
    {
        Transform line = GameController.Instance.levelGenerator.selectedLevelMap.transform.Find("LEVEL " + levelData.level);
        if (line == null)
            return;
        hintLine = line.gameObject;
        hintLine.SetActive(true);
    }

    private void HideHint()
    {
        if (hintLine != null)
            hintLine.SetActive(false);
        hintLine = null;
    }

    public void GetMoreHint()
    {
        MasterControl.Instance.ShowRewardedAd(RewardType.Hint);
    }

    public void GetMoreSkip()
    {
        MasterControl.Instance.ShowRewardedAd(RewardType.Skip);
    }

    /// <summary>
    /// Ends the level with no medal for a stored skip, or with none left asks for a rewarded ad.
    /// </summary>
    public void Skip()
    {
        if (PrefInfo.GetTotalSkip() > 0)
        {
            PrefInfo.SetTotalSkip(PrefInfo.GetTotalSkip() - 1);
            FireBaseManager.Instance.LogUseSkip(levelData.level);
            GameController.Instance.SkipLevel();
        }
        else
        {
            GetMoreSkip();
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Clean()
    {
        HideHint();
        canPress = true;
        currentCut = maxCut = 0;
        levelText.text = cutText.text = requirementText.text = string.Empty;
    }
}
