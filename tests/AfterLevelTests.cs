/*
 * Drives the game through what follows a played level: the result panel, next-level notices, the
 * stuck panel after repeated retries, hints, skips, free hints, purchases, rating, the
 * leaderboard, ads and analytics. Each test seeds PlayerPrefs with Finished, opens a level with
 * Open, plays it with Cut and then checks the printed log, the shown objects and the saved prefs.
 * Every helper returns only the text printed while it ran, so an assertion can target the log of a
 * single step. Panels open after delays, so each send is followed by a wait before its effect is
 * read.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

public class AfterLevelTests : GameTest
{
    /// <summary>
    /// Sends Select to the numbered clone of the level button, waits a second and then closes any
    /// message panel that came up. For example, Open(28) sends "send LevelButton(Clone)#28 Select".
    /// Hardest levels pass "HardestLevelButton" instead. The return value joins everything printed
    /// during both steps.
    /// </summary>
    string Open(int level, string button = "LevelButton")
    {
        return Run("send " + button + "(Clone)#" + level + " Select", "wait 1") + CloseMessage();
    }

    /// <summary>
    /// Closes the message panel only when it is active, so this can be called whether or not a
    /// tutorial or notice appeared. When the panel is inactive it returns empty text.
    /// </summary>
    string CloseMessage() { return Find("MessagePanel").activeSelf ? Run("send MessagePanel Close", "wait 1") : ""; }

    /// <summary>
    /// Swipes straight across from x -2 to 2 at a height picked by the level number mod 3, then
    /// waits three seconds for the result. For example, level 28 gives 28 % 3 = 1 and a swipe at
    /// 1.2, level 50 gives 2 and 1.5, and level 336 gives 0 and 0.8.
    /// </summary>
    string Cut(int level)
    {
        string y = level % 3 == 1 ? "1.2" : level % 3 == 2 ? "1.5" : "0.8";
        return Run("swipe -2 " + y + " 2 " + y, "wait 3");
    }

    string Next() { return Run("send ResultPanel NextLevel", "wait 1"); }

    /// <summary>
    /// Sends Retry the given number of times with half a second after each and joins the printed
    /// output. Retry(0) runs nothing and returns empty text.
    /// </summary>
    string Retry(int times) { return string.Concat(Enumerable.Range(0, times).Select(_ => Run("send GameController Retry", "wait 0.5"))); }

    /// <summary>
    /// Retries one at a time until the stuck hint panel is active and returns how many retries that
    /// took. The cap of 20 ends the loop if the panel never shows.
    /// </summary>
    int RetryUntilStuck()
    {
        int n = 0;
        while (!Find("HintPanel_Stuck").activeSelf && n < 20) { Retry(1); n++; }
        return n;
    }

    [Fact]
    public void J7_ResultPanel()
    {
        Start(Finished(27, 2));
        Open(28);
        Cut(28);
        // The saved levels carry 2 medals, but this single cut on level 28 earns 3.
        Assert.Contains("Medal3", Show("ResultPanel"));
        // After Retry the result panel closes and the level is rebuilt, so the requirement is back
        // to 0/1 and the block is back at its start position.
        Run("send ResultPanel Retry", "wait 1");
        Assert.False(Find("ResultPanel").activeSelf);
        Assert.Contains("\"0/1\"", Show("RequirementText"));
        Assert.Contains("Block at (0.00, 1.50)", Show("Level28"));
        Cut(28);
        Next();
        // 27 saved levels at 2 medals give 54, and 3 from level 28 make 57. 84 matches 28 levels
        // at 3 medals each.
        Assert.Contains("57/84 MEDALS", Show("MessagePanel"));
        // The log line for level 29 stays back while this panel is open, even two seconds later,
        // and appears only once it is closed.
        Assert.DoesNotContain("LEVEL_029", Run("wait 2"));
        Assert.Contains("LEVEL_029", Run("send MessagePanel Close", "wait 1"));
        Assert.Contains("LEVEL 29", Show("GameUI"));
    }

    [Fact]
    public void NextLevel_RatePromptHardestNoticeAndEnd()
    {
        // Finishing level 50 and going on shows the rate prompt and saves the flag keyed to level
        // 51. Quitting the prompt then opens level 51.
        Start(Finished(49));
        Open(50);
        Cut(50);
        Next();
        Assert.Contains("RatePanel", Show("Rate"));
        Assert.Equal(1, Pref("DidRateAtLevel_51"));
        Assert.Contains("LEVEL_051", Run("send Rate Quit", "wait 1"));

        Start(Finished(99));
        Open(100);
        Cut(100);
        Next();
        // After level 100 the confirm panel comes up. Later goes on to level 101 and saves that
        // the hardest-mode notice was shown.
        Assert.True(Find("ConfirmPanel").activeSelf);
        Assert.Contains("LEVEL_101", Run("send ConfirmPanel Later", "wait 1"));
        Assert.Equal(1, Pref("DidShowHardestModeNotification"));

        // The notice flag is saved up front so that finishing the last level, 336, leads straight
        // to its messages. After the first one closes, the end message shows and control returns
        // to the menu.
        Start(Finished(335).Append("DidShowHardestModeNotification=1").ToArray());
        Open(336);
        Cut(336);
        Next();
        Run("send MessagePanel Close", "wait 2");
        Assert.Contains("Thank you for playing", Show("MessagePanel"));
        Assert.True(Find("MenuController").activeSelf);
        Assert.False(Find("GameController").activeSelf);
    }

    [Fact]
    public void J8_StuckPanel()
    {
        Start();
        Open(1);
        // On a fresh start, level 1 shows the stuck panel after exactly 10 retries, with the hint
        // and skip prices on it.
        Assert.Equal(10, RetryUntilStuck());
        string panel = Show("HintPanel_Stuck");
        Assert.Contains("HintPriceText: \"$0.99\"", panel);
        Assert.Contains("SkipPriceText: \"$1.49\"", panel);
        Assert.Contains("LEVEL_001", Run("send HintPanel_Stuck Close", "wait 1"));
    }

    [Fact]
    public void Stuck_HintOrSkipTakeThePlaceOfTheReload()
    {
        Start(Finished(2));
        Open(3);
        RetryUntilStuck();
        // Neither ShowHint nor Skip from the stuck panel may print the level-open line again, so
        // the level is not reloaded. The hint is drawn in place, and the skip ends in the "Try
        // again later" result.
        Assert.DoesNotContain(": LEVEL_003", Run("send HintPanel_Stuck ShowHint", "wait 1"));
        Assert.Contains("LEVEL 3", Show("Level3"));
        RetryUntilStuck();
        Assert.DoesNotContain(": LEVEL_003", Run("send HintPanel_Stuck Skip", "wait 2"));
        Assert.Contains("Try again later", Show("ResultPanel"));
    }

    [Fact]
    public void J9_Hint()
    {
        Start(Finished(2));
        Open(3);
        Assert.DoesNotContain("LEVEL 3", Show("Level3"));
        // The first hint on level 3 logs its event and draws the hint, and TotalHint ends at 0.
        Assert.Contains("HINT_LEVEL_003", Run("send GameUI Hint"));
        Assert.Contains("LEVEL 3", Show("Level3"));
        Assert.Equal(0, Pref("TotalHint"));
        // After a retry the hint is still drawn, and asking again logs neither a new hint event
        // nor an ad.
        string o = Run("send GameController Retry", "wait 1", "send GameUI Hint");
        Assert.DoesNotContain("HINT_LEVEL", o);
        Assert.DoesNotContain("rewarded", o);
        Assert.Contains("LEVEL 3", Show("Level3"));
    }

    [Fact]
    public void Hint_FreeLevelAndAd()
    {
        // With TotalHint at 0, level 1 still gives its hint without an ad. Level 4 plays a
        // rewarded video first and saves Hint_Level4, leaving TotalHint at 0.
        Start(Finished(3).Append("TotalHint=0").ToArray());
        Open(1);
        Assert.Contains("LEVEL 1", Show("Level1"));
        Assert.DoesNotContain("rewarded", Run("send GameUI Hint"));
        Run("key Escape", "wait 2");
        Open(4);
        Assert.Contains("rewardedVideo shown", Run("send GameUI Hint"));
        Assert.Contains("LEVEL 4", Show("Level4"));
        Assert.Equal(1, Pref("Hint_Level4"));
        Assert.Equal(0, Pref("TotalHint"));
    }

    [Fact]
    public void J10_Skip()
    {
        Start(Finished(2));
        Open(3);
        Assert.Contains("\"$1.49\"", Run("send SkipPanel Active", "wait 0.5", "show SkipPanel"));
        // Using the skip finishes level 3 without cutting, so the later Cut leaves the cut count
        // at 0.
        Assert.Contains("SKIP_LEVEL_003", Run("send SkipPanel UseSkip", "wait 2"));
        Cut(3);
        Assert.Contains("CutText: \"0\"", Show("GameUI"));
        string result = Show("ResultPanel");
        // A skipped level is saved as finished but stores no medal total (Pref gives -1 for a
        // missing key). Its result shows neither medals nor the free hint button.
        Assert.Contains("Try again later", result);
        Assert.DoesNotContain("Medal1", result);
        Assert.DoesNotContain("FreeHintButton", result);
        Assert.Equal(1, Pref("Finish_Level3"));
        Assert.Equal(-1, Pref("TotalStar_Level3"));
        Next();
        Run("wait 1");
        CloseMessage();
        // The second skip, on level 4, plays a rewarded video and still finishes the level,
        // leaving TotalSkip at 0.
        string o = Run("send SkipPanel Active", "wait 0.5", "send SkipPanel UseSkip", "wait 2");
        Assert.Contains("rewardedVideo shown", o);
        Assert.Contains("SKIP_LEVEL_004", o);
        Assert.Equal(1, Pref("Finish_Level4"));
        Assert.Equal(0, Pref("TotalSkip"));
    }

    [Fact]
    public void J11_FreeHint()
    {
        Start();
        Open(1);
        Cut(1);
        // Finishing level 1 offers the free hint. Watching the ad logs its event, TotalHint reads
        // 2 and the game moves on to level 2.
        Assert.Contains("FreeHintButton", Show("ResultPanel"));
        string o = Run("send ResultPanel WatchAdFreeHint", "wait 2");
        Assert.Contains("FREE_HINT", o);
        Assert.Contains("rewardedVideo shown", o);
        Assert.Equal(2, Pref("TotalHint"));
        Assert.Contains("LEVEL 2", Show("GameUI"));
    }

    [Fact]
    public void FreeHint_OncePerMinute()
    {
        Start(Finished(1));
        Open(1);
        Cut(1);
        Run("send ResultPanel WatchAdFreeHint", "wait 2", "key Escape", "wait 2");
        Open(1);
        Cut(1);
        // A second free hint within a minute logs nothing and leaves the result panel open. After
        // 60 seconds of game time it works again and TotalHint reaches 3.
        Assert.DoesNotContain("FREE_HINT", Run("send ResultPanel WatchAdFreeHint", "wait 2"));
        Assert.True(Find("ResultPanel").activeSelf);
        Run("wait 60");
        Assert.Contains("FREE_HINT", Run("send ResultPanel WatchAdFreeHint", "wait 2"));
        Assert.Equal(3, Pref("TotalHint"));
    }

    [Fact]
    public void J15_Purchases()
    {
        Start();
        Assert.Contains("\"$2.99\"", Run("send PremiumPanel Active", "wait 0.5", "show PremiumPanel"));
        // The store first answers unpaid, so neither purchase saves Ads, which still reads -1, and
        // the no-ads button stays on the menu.
        string o = Run("send PremiumPanel GetPremium", "wait 1", "send MenuController RemoveAds", "wait 1");
        Assert.Contains("buy premium: unpaid", o);
        Assert.Contains("buy no ads: unpaid", o);
        Assert.Equal(-1, Pref("Ads"));
        Assert.Contains("NoAdsButton", Show("MenuController"));
        // Once the store answers paid, RemoveAds hides the banner, saves Ads as 0 and removes both
        // purchase buttons from the menu.
        Billing.Store.answersPaid = true;
        Assert.Contains("AD: banner hidden", Run("send MenuController RemoveAds", "wait 1"));
        Assert.Equal(0, Pref("Ads"));
        string menu = Show("MenuController");
        Assert.DoesNotContain("NoAdsButton", menu);
        Assert.DoesNotContain("PremiumButton", menu);
    }

    [Fact]
    public void PremiumOffer_OncePerThreshold()
    {
        // Leaving level 161 shows the premium offer once and saves the flag for the 30 threshold
        // but not the one for 200. Repeating the same steps shows no offer.
        Start(Finished(160));
        Open(161);
        Run("key Escape", "wait 2");
        Assert.Contains("\"$2.99\"", Show("PremiumPanel"));
        Assert.Equal(1, Pref("DidShowPremiumOnLevel_30"));
        Assert.Equal(-1, Pref("DidShowPremiumOnLevel_200"));
        Run("key Escape", "wait 1");
        Open(161);
        Run("key Escape", "wait 2");
        Assert.False(Find("PremiumPanel").activeSelf);
    }

    [Fact]
    public void J16_Rate()
    {
        Start();
        // After four stars and Submit, Thread.Sleep lets more than two seconds of real time pass
        // before focus returns. The thanks message shows and Rate is saved as 1 only after that.
        Run("send Rate Active false", "wait 1", "send Rate SelectStar 4");
        Assert.Contains("OPEN URL", Run("send Rate Submit"));
        Thread.Sleep(2100);
        Assert.Contains("THANKS FOR RATING", Run("focus true", "wait 1", "show MessagePanel"));
        Assert.Equal(1, Pref("Rate"));
    }

    [Fact]
    public void Rate_FewerStarsOrQuickReturnJustClose()
    {
        Start();
        Run("send Rate Active", "wait 1");
        Assert.DoesNotContain("THANKS", Run("focus true", "wait 1", "show MessagePanel"));
        Run("send Rate Active false", "wait 1", "send Rate SelectStar 3");
        Assert.DoesNotContain("OPEN URL", Run("send Rate Submit", "wait 1"));
        Assert.False(Find("Rate").activeSelf);
        Run("send Rate Active false", "wait 1", "send Rate SelectStar 4", "send Rate Submit");
        Assert.DoesNotContain("THANKS", Run("focus true", "wait 1"));
        Assert.False(Find("Rate").activeSelf);
        Assert.Equal(-1, Pref("Rate"));
    }

    [Fact]
    public void J17_Leaderboard()
    {
        Start();
        // The leaderboard line prints, and because the test starts offline the message panel then
        // reports a connection problem.
        Assert.Contains("LEADERBOARD: opened", Run("send MenuController ShowLeaderBoard", "wait 1"));
        Assert.Contains("Connection", Show("MessagePanel"));
    }

    [Fact]
    public void J18_Ads()
    {
        // With 15 levels done, a banner shows at start. On level 16 three retries show no
        // interstitial and the fourth does.
        Assert.Contains("AD: banner shown", Start(Finished(15)));
        Open(16);
        Assert.DoesNotContain("interstitial shown", Retry(3));
        Assert.Contains("AD: interstitial shown", Retry(1));
    }

    [Fact]
    public void Ads_NoneUpToLevel15NorWhenOff()
    {
        // Up to level 15, five retries show no interstitial and print a count of 0. With Ads=0 no
        // banner shows, and five retries on level 16 must not throw.
        Start(Finished(14));
        Open(15);
        string o = Retry(5);
        Assert.Contains("COUNT: 0", o);
        Assert.DoesNotContain("interstitial shown", o);
        Assert.DoesNotContain("banner shown", Start(Finished(15).Append("Ads=0").ToArray()));
        Open(16);
        Assert.DoesNotContain("NullReferenceException", Retry(5));
    }

    [Fact]
    public void J19_Analytics()
    {
        // Online serves the connection check so that hardest mode opens. Each later step is
        // checked for its own analytics event: entering hardest mode, opening and passing its
        // level 1, a hint, a skip and the top button.
        Online();
        Start(Finished(100));
        Run("send ConfirmPanel Later", "wait 1");
        Assert.Contains("PRESS_HARDEST_MODE", Run("send MenuController LeftButton", "wait 2"));
        Assert.Contains("LEVEL_HARDEST_001", Open(1, "HardestLevelButton"));
        Assert.Contains("HINT_LEVEL_001", Run("send GameUI Hint"));
        Cut(1);
        Assert.Contains("LEVEL_HARDEST_PASSED_001", Next());
        Run("wait 1");
        CloseMessage();
        Assert.Contains("SKIP_LEVEL_002", Run("send SkipPanel Active", "wait 0.5", "send SkipPanel UseSkip", "wait 2"));
        Assert.Contains("TOP_BUTTON", Run("key Escape", "wait 1", "key Escape", "wait 2", "send MenuController BackToTop"));
    }
}
