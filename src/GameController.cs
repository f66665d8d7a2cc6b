/*
 * Runs one level session of the game screen: SetUp loads a level through levelGenerator and shares
 * the resulting map with collector, and the screen slides in and out with Show and Hide. When a
 * level ends, OnFinished records it and shows the result; NextLevel may then show a one-time
 * hardest-mode notice or a rating prompt. It waits for that panel to close, flashes, and asks
 * Controller to prepare the next level 0.2 seconds later. Retry counts down countHint and, when it
 * runs out, shows a stuck-hint panel instead of restarting directly, while CheckAd counts down
 * countTilAd between interstitial ads.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using System;
using System.Linq;

public class GameController : MonoBehaviour, IOnLevelFinished, ICleanable, OnBack
{
    public static GameController Instance;

    [SerializeField] private Transform gameUI;
    public LevelGenerator levelGenerator;
    public GameUI ui;
    private Transform _transform;
    [SerializeField] private Collector collector;

    [SerializeField] private Rate rate;
    [SerializeField] private ConfirmPanel confirmPanel;
    [SerializeField] private UnityEngine.UI.Image backGroundImage;
    [SerializeField] private UnityEngine.UI.Image topPanelImage;
    private bool canBack;

    public LevelData selectedLevelData = new LevelData(0, GameMode.normal);

    /// <summary>
    /// Retries left before the stuck-hint panel appears; Retry decrements it, and CheckStuck,
    /// OnFinished, OnBack and Close refill it with random values.
    /// </summary>
    [SerializeField] private int countHint = 10;
    /// <summary>
    /// Set through StopWaitingForStuckHintPanel so that closing the stuck-hint panel does not also
    /// restart the level; it is cleared after each wait.
    /// </summary>
    private bool isUsingHint;

    /// <summary>
    /// Calls to CheckAd left before an interstitial ad is shown.
    /// </summary>
    [SerializeField] public int countTilAd = 5;

    private void Awake()
    {
        _transform = transform;
        Instance = this;

        // The game screen starts hidden and only appears through Show.
        gameObject.SetActive(false);
    }

    public void DoSlice()
    {
        SoundManager.Instance.PlaySFX(SFX.slice);

        levelGenerator.selectedLevelMap.DoSlice();
        // The requirement is set after slicing, on the same selected map.
        levelGenerator.selectedLevelMap.SetRequirement();
    }

    public void SetUp(LevelData levelData)
    {
        selectedLevelData = levelData;

        levelGenerator.SetUp(this, levelData);
        // Collector works on the same map instance that the generator just built.
        collector.selectedLevelMap = levelGenerator.selectedLevelMap;

        // Set Background Color

        int chapter = (levelData.level - 1) / Controller.GetTotalLevelPerChapter(levelData.mode);
        var color = Controller.Instance.GetBackGroundColor(chapter, levelData.mode);
        StartCoroutine(ChangeBackGroundColor(color));

        // The tutorial appears only while level 2 is still locked and the flag is unset, so it
        // shows at most once per install.
        if (!PrefInfo.IsThisLevelUnlocked(2, levelData.mode) && PlayerPrefs.GetInt("DidShowTutorial", 0) == 0)
        {
            Controller.Instance.messagePanel.Mode1Tut();
            Controller.Instance.messagePanel.Active();
            PlayerPrefs.SetInt("DidShowTutorial", 1);
        }

        ui.SetUp(levelData);
    }

    private IEnumerator ChangeBackGroundColor(Color c)
    {
        backGroundImage.color = topPanelImage.color = c;
        while (backGroundImage.color != c)
            yield return null;
        backGroundImage.color = topPanelImage.color = c;
    }

    public void OnFinished(LevelMap levelMap, int totalStar = 0)
    {
        // Integer Random.Range excludes its upper bound, so this gives 6 to 8 retries for the next
        // level.
        countHint = UnityEngine.Random.RandomRange(6, 9);
        // The level number comes from the finished map, but the mode comes from selectedLevelData.
        PrefInfo.SetLevelFinished(levelMap.levelData.level, selectedLevelData.mode);
        ui.ShowResult(levelMap.levelData.level, totalStar);
    }

    public void NextLevel()
    {
        if (selectedLevelData.mode.Equals(GameMode.hardest))
        {
            FireBaseManager.Instance.LogLevelPassed(selectedLevelData.level, selectedLevelData.mode);
        }

        if (selectedLevelData.level < Controller.GetTotalLevel(selectedLevelData.mode))
        {
            selectedLevelData = selectedLevelData.next;

            // The notice shows once, when the level just passed is at or past the unlock level; in
            // that case the rating check is skipped.
            if (selectedLevelData.level - 1 >= Controller.hardestModeUnlockLevel && PlayerPrefs.GetInt("DidShowHardestModeNotification", 0) == 0)
            {
                confirmPanel.Active();
                StartCoroutine(WaitForConfirmPanel());
                PlayerPrefs.SetInt("DidShowHardestModeNotification", 1);
            }
            else
            {
                // Rating prompts appear only if "Rate" is unset, at most once each on entering
                // levels 51 and 111.
                if (PlayerPrefs.GetInt("Rate", 0) == 0)
                {
                    if (selectedLevelData.level == 51)
                    {
                        if (PlayerPrefs.GetInt("DidRateAtLevel_51", 0) == 0)
                        {
                            PlayerPrefs.SetInt("DidRateAtLevel_51", 1);
                            rate.Active(false);
                        }
                    }
                    else if (selectedLevelData.level == 111)
                    {
                        if (PlayerPrefs.GetInt("DidRateAtLevel_111", 0) == 0)
                        {
                            PlayerPrefs.SetInt("DidRateAtLevel_111", 1);
                            rate.Active(false);
                        }
                    }
                }
                // This runs even when no rating panel was opened; the coroutine then proceeds
                // after one frame.
                StartCoroutine(WaitForRatePanel());
            }
        }
        else
        {
            // Past the mode's last level, the session closes and a message shows instead of a next
            // level.
            Close();

            if (selectedLevelData.mode.Equals(GameMode.normal))
                Controller.Instance.messagePanel.SetUp("Thank you for playing this game",
                                                        "We're working on more levels for a future update.",
                                                        "But have you played <color=#F94141>Hardest Mode</color>???");
            else if (selectedLevelData.mode.Equals(GameMode.hardest))
                Controller.Instance.messagePanel.SetUp("Thank you for playing this game",
                                                        "We're working on more levels for a future update.",
                                                        "You can still continue playing normal mode");

            Controller.Instance.messagePanel.Active();
        }
    }

    private IEnumerator WaitForRatePanel()
    {
        // Waits one frame before polling, so the next level is never prepared in the same frame.
        yield return null;
        while (rate.IsActive())
        {
            yield return null;
        }

        SoundManager.Instance.PlaySFX(SFX.nextLevel);
        Flash.Instance.Active();
        StartCoroutine(WaitForPrepareGame(selectedLevelData));
    }

    private IEnumerator WaitForConfirmPanel()
    {
        yield return null;
        while (confirmPanel.IsActive())
        {
            yield return null;
        }

        SoundManager.Instance.PlaySFX(SFX.nextLevel);
        Flash.Instance.Active();
        StartCoroutine(WaitForPrepareGame(selectedLevelData));
    }

    public void Clean()
    {
        levelGenerator.Clean();
        ui.Clean();
        collector.Clean();
    }

    public void Hide()
    {
        // Coroutines cannot start on an inactive GameObject, so an already hidden screen is left
        // alone.
        if (!gameObject.activeSelf)
            return;

        StartCoroutine(HideGame());
    }

    public void Show()
    {
        // Active registers with BackButton only when the screen was inactive, so repeated Show
        // calls do not register twice.
        Active();

        if (!gameObject.activeSelf)
            return;

        StartCoroutine(ShowGame());
    }

    private IEnumerator HideGame()
    {
        // The target overshoots the stop value of 8, because a lerp toward 8 would only approach
        // it and the loop would never end. From x = 0, the first frame moves to 2.55, then about
        // 4.34.
        Vector2 to = new Vector2(8.5f, 0);

        while (_transform.localPosition.x < 8)
        {
            _transform.localPosition = Vector3.Lerp(_transform.localPosition, to, 0.3f);
            yield return null;
        }

        // Snaps to exactly 8 after the overshooting lerp.
        _transform.localPosition = new Vector2(8, 0);
        Deactive();
    }
    private IEnumerator ShowGame()
    {
        // Back input is blocked during the slide-in and re-enabled 0.1 seconds after it settles.
        canBack = false;
        BackButton.Instance.canPress = false;

        Vector2 from = new Vector2(8, 0);
        // The target of -0.5 lets x drop below 0 so the loop ends, after which the position snaps
        // to 0.
        Vector2 to = new Vector2(-0.5f, 0);

        _transform.localPosition = from;

        while (_transform.localPosition.x > 0)
        {
            _transform.localPosition = Vector3.Lerp(_transform.localPosition, to, 0.3f);
            yield return null;
        }

        _transform.localPosition = new Vector2(0, 0);

        yield return new WaitForSeconds(0.1f);
        canBack = true;
        BackButton.Instance.canPress = true;
    }

    public void Active()
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
            BackButton.Instance.SetUp(this);
        }
    }

    public void Deactive()
    {
        gameObject.SetActive(false);
        BackButton.Instance.Done();
    }

    public void Retry()
    {
        // Every retry uses up one count; at zero the stuck-hint panel is shown instead of an
        // immediate restart.
        countHint--;
        if (countHint <= 0)
        {
            // CheckStuck refills countHint before the panel opens, so the countdown starts over.
            CheckStuck();
            StartCoroutine(WaitForStuckHIntPanel());
        }
        else
        {
            Flash.Instance.Active();
            SoundManager.Instance.PlaySFX(SFX.restart);
            StartCoroutine(WaitForPrepareGame(selectedLevelData));
        }
    }

    public void CheckStuck()
    {
        if (selectedLevelData.mode.Equals(GameMode.normal))
        {
            // Normal mode starts with 8 to 11; levels above 200 replace it with 14 to 18, and
            // levels 101 to 200 with 11 to 15. Hardest mode uses 11 to 15.
            countHint = UnityEngine.Random.Range(8, 12);
            if (selectedLevelData.level > 200)
                countHint = UnityEngine.Random.RandomRange(14, 19);
            else if (selectedLevelData.level > 100)
                countHint = UnityEngine.Random.RandomRange(11, 16);
        }
        else if (selectedLevelData.mode.Equals(GameMode.hardest))
            countHint = UnityEngine.Random.RandomRange(11, 16);
    }

    public void StopWaitingForStuckHintPanel()
    {
        isUsingHint = true;
    }

    private IEnumerator WaitForStuckHIntPanel()
    {
        // Showing the hint panel pushes the next interstitial back by one CheckAd call.
        countTilAd++;

        ui.hintPanel_Stuck.Active();
        var panel = ui.hintPanel_Stuck.gameObject;

        while (panel.activeSelf)
        {
            yield return null;
        }

        // The level restarts only if the player closed the panel without taking the hint.
        if (!isUsingHint)
        {
            Flash.Instance.Active();
            StartCoroutine(WaitForPrepareGame(selectedLevelData));
        }

        isUsingHint = false;
    }

    private IEnumerator WaitForPrepareGame(LevelData levelData)
    {
        yield return new WaitForSeconds(0.2f);
        PrepareGame(levelData);
    }

    public void CheckAd()
    {
        countTilAd--;
        Debug.Log("COUNT: " + countTilAd);
        // In normal mode no ad is shown up to level 15, but the counter is still reset. The reset
        // is 6 up to level 50, 5 up to 100, and 4 or 5 beyond that.
        if (countTilAd <= 0)
        {
            if (selectedLevelData.mode.Equals(GameMode.normal))
            {
                if (selectedLevelData.level > 15)
                    MasterControl.Instance.ShowInterstitialAd();

                if (selectedLevelData.level <= 50)
                    countTilAd = 6;
                else if (selectedLevelData.level <= 100)
                    countTilAd = 5;
                else
                    countTilAd = UnityEngine.Random.RandomRange(4, 6);
            }
            else if (selectedLevelData.mode.Equals(GameMode.hardest))
            {
                // Hardest mode always shows the ad and resets the counter to 6.
                MasterControl.Instance.ShowInterstitialAd();
                countTilAd = 6;
            }
        }
    }

    public void PrepareGame(LevelData levelData)
    {
        Controller.Instance.PrepareGame(levelData);
    }

    public void OnBack()
    {
        // canBack is false while the screen slides in, which ignores back presses during the
        // animation.
        if (canBack)
        {
            SoundManager.Instance.PlaySFX(SFX.backhome);
            countHint = UnityEngine.Random.RandomRange(6, 9);
            Controller.Instance.PrepareMenu(false);
        }
    }

    public void Close()
    {
        SoundManager.Instance.PlaySFX(SFX.backhome);
        countHint = UnityEngine.Random.RandomRange(6, 9);
        // Unlike OnBack, Close skips the canBack check and also pops the BackButton stack itself.
        BackButton.Instance.Back(false);
        Controller.Instance.PrepareMenu(false);
    }

    public void SkipLevel()
    {
        // Skipping counts as finishing with the default of zero stars.
        OnFinished(levelGenerator.selectedLevelMap);
    }
}
