/*
 * Checks the main menu: how saved progress builds it, opening levels and their one-time tutorials,
 * the chain of back-key steps, modes that need a connection, scrolling the level list, a hint line
 * tool and header animations. Tests seed PlayerPrefs with Start and read objects with Show, where
 * empty text means the object is not shown. Some tests restart the scene within one test, with
 * Start or MainScene.Load, to check what carries over between sessions.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// A locked level button's Show output contains Grey as its panel colour. Orange is the colour
    /// the played chapter-2 buttons and their medals show.
    /// </summary>
    const string Grey = "Panel #808080FF", Orange = "#FF8000FF";

    /// <summary>Answers every GET on a free 127.0.0.1 port: the connection check then finds the game online.</summary>
    string PlayLevel1()
    {
        // Opens level 1, closes its tutorial and makes the horizontal cut at height 1.2 that
        // solves it, waiting three seconds for the result panel.
        return Run("send LevelButton(Clone)#1 Select", "wait 1", "send MessagePanel Close", "wait 1", "swipe -2 1.2 2 1.2", "wait 3");
    }

    [Fact]
    public void J1_Start()
    {
        // Levels 1 to 28 at 3 medals plus level 29 at 2 give 28 × 3 + 2 = 86 medals in total. That
        // is 84/84 for chapter 1 and 2/84 for chapter 2, with level 30 next to play.
        string start = Start(Finished(28).Concat(new[] { "Finish_Level29=1", "TotalStar_Level29=2" }).ToArray());
        Assert.Contains("INIT FIREBASE", start);
        Assert.Contains("AD: banner shown", start);
        Assert.Contains("Title", Show("MenuController"));
        Assert.Contains("AdsPlacement", Show("AdsPlacement"));
        Assert.Matches("SUNSET.*\\s+MedalText: \"84/84\"\\s+CompletedMark", Show("Chapter(Clone)#1"));
        string chapter2 = Show("Chapter(Clone)#2");
        Assert.Contains("ORANGE", chapter2);
        Assert.Contains("\"2/84\"", chapter2);
        Assert.DoesNotContain("CompletedMark", chapter2);
        string played = Show("LevelButton(Clone)#29"), next = Show("LevelButton(Clone)#30");
        Assert.Contains("Panel " + Orange, played);
        Assert.Contains("Medal2 " + Orange, played);
        Assert.DoesNotContain("Medal3", played);
        Assert.Contains("Panel " + Orange, next);
        Assert.DoesNotContain("Medal1", next);
        Assert.Contains(Grey, Show("LevelButton(Clone)#31"));
        // ElementAt(29) is the 30th level button, the next one to play. Its scale is sampled 20
        // times at 0.03 s steps to catch a pulse above 1.05.
        Transform pulsing = Engine.Hierarchy().Where(g => g.name == "LevelButton(Clone)").ElementAt(29).transform;
        float biggest = 0;
        for (int i = 0; i < 20; i++) { Run("wait 0.03"); biggest = Math.Max(biggest, pulsing.localScale.x); }
        Assert.True(biggest > 1.05f);
        Assert.Contains("(Level 30)", Show("PlayButtonText"));
        Assert.Contains("\"86\"", Show("TotalMedalText"));
        // The current level text shows a greyed 0 in front of 29. The wait button stays hidden
        // while levels remain.
        Assert.Contains("\"<color=#C0C0C0>0</color>29/336\"", Show("CurrentLevelText"));
        Assert.Equal("", Show("WaitButton"));
    }

    [Fact]
    public void J1_AdsOffAndAllFinished()
    {
        // All 336 levels at 1 medal give 336 medals. With Ads=0 no ad placement or purchase button
        // shows, and the wait button appears because no level is left.
        string start = Start(Finished(336, 1).Concat(new[] { "Ads=0" }).ToArray());
        Assert.DoesNotContain("banner shown", start);
        Assert.Equal("", Show("AdsPlacement") + Show("NoAdsButton") + Show("PremiumButton"));
        Assert.Contains("\"336\"", Show("TotalMedalText"));
        Assert.Contains("\"336/336\"", Show("CurrentLevelText"));
        Assert.Contains("(Level 336)", Show("PlayButtonText"));
        Assert.Contains("WAITING FOR UPDATE", Show("WaitButton"));
    }

    [Fact]
    public void J2_OpenLevel()
    {
        Start();
        // On a fresh start, selecting locked level 2 prints nothing and opens no game.
        Assert.Equal("", Run("send LevelButton(Clone)#2 Select", "wait 1") + Show("GameController"));
        Assert.Contains("LOG LEVEL 1", Run("send LevelButton(Clone)#1 Select", "wait 1"));
        string game = Show("GameController");
        Assert.Contains("GameController at (0.00, 0.00)", game);
        Assert.Contains("\"LEVEL 1\"", game);
        Assert.Equal("", Show("MenuController"));
        Assert.Contains("Mode1Tutorial", Show("MessagePanel"));
        // Level 4 has a cut limit and shows its own slice tutorial instead of the level 1 one.
        Start(Finished(3));
        Run("send LevelButton(Clone)#4 Select", "wait 1");
        Assert.Contains("CutText: \"0/1\"", Show("GameUI"));
        string message = Show("MessagePanel");
        Assert.Contains("SliceTutorial", message);
        Assert.DoesNotContain("Mode1Tutorial", message);
    }

    [Fact]
    public void J2_TutorialsShowOnce()
    {
        Start(Finished(3));
        // Once the level 4 tutorial has been closed, reopening the level shows no message. A saved
        // DidShowTutorial flag does the same for level 1.
        Run("send LevelButton(Clone)#4 Select", "wait 1", "send MessagePanel Close", "wait 1", "key Escape", "wait 2");
        Run("send LevelButton(Clone)#4 Select", "wait 1");
        Assert.Equal("", Show("MessagePanel"));
        Start("DidShowTutorial=1");
        Run("send LevelButton(Clone)#1 Select", "wait 1");
        Assert.Equal("", Show("MessagePanel"));
    }

    [Fact]
    public void J12_BackKey()
    {
        Start();
        // Each Escape goes back one step: it closes the tutorial, then leaves the level, then
        // opens the exit prompt on Rate, closes it and opens the exit panel. Quit there makes
        // host.Run return false.
        Run("send LevelButton(Clone)#1 Select", "wait 1", "key Escape", "wait 1");
        Assert.Equal("", Show("MessagePanel"));
        Assert.Contains("\"LEVEL 1\"", Show("GameUI"));
        Run("key Escape", "wait 1.5");
        Assert.Equal("", Show("GameController"));
        Assert.Contains("PLAY", Show("PlayButtonText"));
        Run("key Escape", "wait 1");
        Assert.Contains("\"EXIT NOW\"", Show("Rate"));
        Run("key Escape", "wait 1");
        Assert.Equal("", Show("Rate"));
        Run("key Escape", "wait 1");
        Assert.Contains("ExitPanel", Show("Rate"));
        Assert.False(host.Run("send Rate Quit"));
    }

    [Fact]
    public void Chapters_ShowNewMedalsAfterALevel()
    {
        Start();
        // Level 1 solved with one cut gives 3 medals, and both the chapter and the total show them
        // once back in the menu.
        Assert.Contains("CongratText", PlayLevel1() + Show("ResultPanel"));
        Assert.Contains("LOG LEVEL 2", Run("send ResultPanel NextLevel", "wait 2"));
        Run("send MessagePanel Close", "wait 1", "key Escape", "wait 2");
        Assert.Equal("", Show("GameController"));
        Assert.Contains("\"3/84\"", Show("Chapter(Clone)#1"));
        Assert.Contains("\"3\"", Show("TotalMedalText"));
    }

    [Fact]
    public void ProgressCarriesOverToNextStart()
    {
        Start();
        PlayLevel1();
        Assert.Equal(3, Pref("TotalStar_Level1"));
        // Loading the scene without Start keeps the same PlayerPrefs file, so the new menu must
        // show level 1's medals and offer level 2.
        MainScene.Load();
        Run("wait 3");
        Assert.Contains("\"3\"", Show("TotalMedalText"));
        Assert.Contains("(Level 2)", Show("PlayButtonText"));
        Assert.Contains("00</color>1/336", Show("CurrentLevelText"));
        Assert.Contains("Medal3", Show("LevelButton(Clone)#1"));
        Assert.DoesNotContain(Grey, Show("LevelButton(Clone)#2"));
    }

    [Fact]
    public void J13_Modes()
    {
        // The using block disposes the listener at the end, so the connection check goes offline
        // again.
        using (Online())
        {
            Start();
            Run("send MenuController LeftButton", "wait 1");
            // With no levels done, the left button says hardest mode unlocks at level 100 and the
            // right button shows coming soon.
            Assert.Matches("will be unlocked at.*\\s+Body: \"<size=18>LEVEL 100</size>\"", Show("MessagePanel"));
            Run("send MessagePanel Close", "wait 1", "send MenuController RightButton", "wait 1");
            Assert.Contains("COMING SOON", Show("MessagePanel"));
            // With 100 levels done and hardest level 1 saved, the hardest list shows player
            // counts. Pressing the left button again switches back to the normal list.
            Start(Finished(100).Concat(new[] { "Finish_Hardest_Level1=1" }).ToArray());
            Run("send ConfirmPanel Close", "wait 1", "send MenuController LeftButton", "wait 1");
            string list = Show("HardestHolder");
            Assert.Contains("PlayersPassed: \"4651/5394\"", list);
            Assert.Contains("PlayersPassed: \"4300/5394\"", list);
            Assert.Contains("HardestTitle", Show("MenuController"));
            Assert.Contains("NORMAL", Show("LeftButtonText"));
            Run("send MenuController LeftButton", "wait 1");
            Assert.Equal("", Show("HardestHolder") + Show("HardestTitle"));
            Assert.Contains("LevelButton(Clone)", Show("NormalHolder"));
            Assert.Contains("HARDEST", Show("LeftButtonText"));
        }
    }

    [Fact]
    public void J13_ConnectionLost()
    {
        var server = Online();
        Start(Finished(100));
        Run("send ConfirmPanel Close", "wait 1", "send MenuController LeftButton", "wait 1");
        Assert.Contains("HardestLevelButton", Show("HardestHolder"));
        // Stopping the listener and regaining focus makes the next check fail: a connection
        // message shows, the menu falls back to normal and hardest mode will not open.
        server.Stop();
        Run("focus true", "wait 1");
        Assert.Contains("Connection", Show("MessagePanel"));
        Assert.Contains("NormalTitle", Show("MenuController"));
        Run("send MessagePanel Close", "wait 1", "send MenuController LeftButton", "wait 1");
        Assert.Contains("Connection", Show("MessagePanel"));
        Assert.Equal("", Show("HardestHolder"));
    }

    [Fact]
    public void J14_MenuMoves()
    {
        Start(Finished(60));
        Assert.Contains("LevelText: \"1\"", Show("NormalHolder"));
        string background = Show("Background");
        Assert.Contains("ANALYTICS: BOTTOM_BUTTON", Run("send MenuController GoToBottom", "wait 2"));
        string bottom = Show("MenuHolder");
        // GoToBottom moves the holder to y 6135, where level 336 and 56 level buttons show but not
        // level 1, and the background changes. With 60 levels done, ToCurrent lands at y 1410.
        Assert.Contains("MenuHolder at (0.00, 6135.00)", bottom);
        Assert.Contains("LevelText: \"336\"", bottom);
        Assert.DoesNotContain("LevelText: \"1\"", bottom);
        Assert.Equal(56, bottom.Split("LevelButton(Clone)").Length - 1);
        Assert.NotEqual(background, Show("Background"));
        Run("send MenuController BackToTop", "wait 3");
        Assert.Contains("MenuHolder at (0.00, 0.00)", Show("MenuHolder"));
        Assert.Equal(background, Show("Background"));
        Run("send MenuController ToCurrent", "wait 2");
        Assert.Contains("MenuHolder at (0.00, 1410.00)", Show("MenuHolder"));
        Assert.Contains("LOG WAITING", Run("send MenuController LogWaiting"));
        Assert.Equal("", Show("WaitButton"));
    }

    [Fact]
    public void J14_PressStopsTheMove()
    {
        Start();
        // The swipe sent right after GoToBottom stops the move, so the holder ends between 1 and
        // 6000 instead of at 6135.
        Run("send MenuController GoToBottom", "swipe 0 0 0 1", "wait 2");
        float y = Find("MenuHolder").transform.localPosition.y;
        Assert.InRange(y, 1f, 6000f);
    }

    [Fact]
    public void J21_HintLineTool()
    {
        Start(Finished(28));
        // V and the next swipe place the hint line ends A and B. After C, the next swipe leaves
        // them where the first swipe put them.
        Run("send LevelButton(Clone)#29 Select", "wait 1", "key V", "swipe -1 2 1.5 -0.5", "key C", "swipe 0 -3 1 -4");
        Assert.Matches("LEVEL 29\\s+A at \\(-1.00, 2.00\\)\\s+B at \\(1.50, -0.50\\)", Show("hintmaker"));
    }

    [Fact]
    public void J22_HeaderAndHighlights()
    {
        Start();
        Assert.Contains("playing animation", Run("send SecretHeader Walk", "show Skeleton"));
        Assert.Contains("playing jump", Run("send SecretHeader Jump", "show Skeleton"));
        Assert.Contains("playing wait", Run("send SecretHeader Idle", "show Skeleton"));
        // ShakeHint triggers Highlighted only on the hint button, and ShakeSkip does the same on
        // the skip button.
        Run("send LevelButton(Clone)#1 Select", "wait 1", "send SnailInGame ShakeHint");
        Assert.Contains("HintButton last trigger Highlighted", Show("GameUI"));
        Assert.DoesNotContain("SkipButton last trigger", Show("GameUI"));
        Run("send SnailInGame ShakeSkip");
        Assert.Contains("SkipButton last trigger Highlighted", Show("GameUI"));
    }
}
