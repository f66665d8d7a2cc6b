/*
 * Plays levels by swiping and checks cut counts, requirement text, medals, saved progress and
 * level parts such as lasers, pipes, floating blocks and moving platforms. noTutorials is appended
 * to the seeded progress so levels open without a tutorial message, and Open closes a message only
 * when asked. Waits let cuts, explosions and result panels finish before state is read.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
    /// <summary>
    /// These saved flags let levels open with no tutorial message, so Open can be called without
    /// closing one.
    /// </summary>
    static readonly string[] noTutorials = { "DidShowMode2Tut=1", "IsSliceLitmitTutorialShown=1" };

    /// <summary>
    /// Pass closeMessage for levels that open with a tutorial on screen, such as levels 1, 2 and 4
    /// here.
    /// </summary>
    void Open(int level, bool closeMessage = false)
    {
        Run("send LevelButton(Clone)#" + level + " Select", "wait 1");
        if (closeMessage) Run("send MessagePanel Close", "wait 1");
    }

    [Fact]
    public void J3_Mode1()
    {
        Start();
        Open(1, true);
        // The vertical swipe at x 0.35 counts as a cut without meeting the requirement. Passing
        // with two cuts saves 2 medals, and passing with one cut after Retry raises it to 3.
        Run("swipe 0.35 3 0.35 0", "wait 2");
        Assert.Contains("CutText: \"1\"", Show("GameUI"));
        Assert.Contains("RequirementText: \"0/1\"", Show("GameUI"));
        Assert.Equal("", Show("ResultPanel"));
        Run("swipe -2 1.2 2 1.2", "wait 2");
        Assert.Contains("RequirementText: \"1/1\"", Show("GameUI"));
        Assert.Equal(2, Pref("TotalStar_Level1"));
        Assert.Equal(1, Pref("Finish_Level1"));
        Run("send ResultPanel Retry", "wait 1", "swipe -2 1.2 2 1.2", "wait 2");
        Assert.Equal(3, Pref("TotalStar_Level1"));
        Assert.Contains("FreeHintButton", Show("ResultPanel"));
        Run("send ResultPanel NextLevel", "wait 1", "send MessagePanel Close", "wait 1", "send GameController Close", "wait 3");
        // After level 1 is finished, level 2's button turns red and the play button offers level
        // 2.
        Assert.Contains("Panel #FF0000FF", Show("LevelButton(Clone)#2"));
        Assert.Contains("(Level 2)", Show("PlayButtonText"));
    }

    [Fact]
    public void J4_Mode2()
    {
        Start(Finished(1));
        Open(2, true);
        // Mode 2 counts percent: the cut at 0.9 reaches 20% of the 40% goal. Adding the cut at 1.5
        // reaches 50% and passes with 2 medals, and that cut alone after Retry gives 3.
        Run("swipe -2 0.9 2 0.9", "wait 2");
        Assert.Contains("RequirementText: \"20%/40%\"", Show("GameUI"));
        Assert.Equal("", Show("ResultPanel"));
        Run("swipe -2 1.5 2 1.5", "wait 2");
        Assert.Contains("RequirementText: \"50%/40%\"", Show("GameUI"));
        Assert.Contains("CongratText", Show("ResultPanel"));
        Assert.Equal(2, Pref("TotalStar_Level2"));
        Run("send ResultPanel Retry", "wait 1", "swipe -2 1.5 2 1.5", "wait 2");
        Assert.Equal(3, Pref("TotalStar_Level2"));
    }

    [Fact]
    public void J5_Mode3()
    {
        Start(Finished(2));
        Open(3);
        Assert.Contains("Laser beam (-2.50, 0.00) (-0.50, 0.00)", Show("Level3"));
        // The laser removes the star box within 0.6 s and adds an explosion. The result panel is
        // still absent at 1.9 s and shows by 2.4 s.
        Run("swipe -2 0.8 2 0.8", "wait 0.6");
        Assert.DoesNotContain("StarBox", Show("Level3"));
        Assert.Contains("Explode(Clone)", Show("EffectManager"));
        Run("wait 1.3");
        Assert.Equal("", Show("ResultPanel"));
        Run("wait 0.5");
        Assert.Contains("RequirementText: \"1/1\"", Show("GameUI"));
        Assert.Contains("CongratText", Show("ResultPanel"));
        Assert.Equal(3, Pref("TotalStar_Level3"));
    }

    [Fact]
    public void J6_SliceLimit()
    {
        Start(Finished(3));
        Open(4, true);
        // The one allowed cut is used by the vertical swipe. The horizontal swipe then cuts
        // nothing, so the count stays 1/1, only one block clone exists and no result shows.
        Assert.Contains("CutText: \"0/1\"", Show("GameUI"));
        Run("swipe 0.35 3 0.35 0", "wait 1");
        Assert.Contains("CutText: \"1/1\"", Show("GameUI"));
        Run("swipe -2 1.2 2 1.2", "wait 2");
        Assert.Contains("CutText: \"1/1\"", Show("GameUI"));
        Assert.Single(Engine.Hierarchy(), g => g.name == "Block(Clone)");
        Assert.Equal("", Show("ResultPanel"));
    }

    [Fact]
    public void J20_LevelParts()
    {
        Start(Finished(12).Concat(noTutorials).ToArray());
        Open(9);
        Assert.Contains("Laser beam (-2.50, -2.50) (-0.50, -0.50)", Show("Level9"));
        // The laser on level 9 starts short and lengthens after the cut. The explosion and the 3
        // medals show it reached the target.
        Run("swipe -2 0.8 2 0.8", "wait 2.5");
        Assert.Contains("Laser beam (-2.50, -2.50) (2.00, 2.00)", Show("Level9"));
        Assert.Contains("Explode(Clone)", Show("EffectManager"));
        Assert.Equal(3, Pref("TotalStar_Level9"));
        Run("send ResultPanel NextLevel");
        // Going to the next level shows a white flash that is gone one second later. Level 10's
        // pipe beam then drops from length 4.75 to 2.00 after the cut.
        Assert.Contains("Flash #FFFFFF", Show("Flash"));
        Run("wait 1");
        Assert.Equal("", Show("Flash"));
        Assert.Contains("LevelText: \"LEVEL 10\"", Show("GameUI"));
        Assert.Contains("Pipe beam length 4.75", Show("Level10"));
        Assert.Contains("Pipe beam length 2.00", Run("swipe -2 1.2 2 1.2", "wait 0.75", "show Level10"));
        Run("send GameController Close", "wait 2");
        Open(13);
        Assert.Contains("FloatingBlock at (2.00, 8.65)", Show("Level13"));
        Run("send GameController Close", "wait 2");
        Open(7);
        // The second moving platform travels from x -0.5 to 1.5 within a second.
        Assert.Contains("MoveablePlatform at (-0.50, -1.00)", Show("MoveablePlatform#2"));
        Run("wait 1");
        Assert.Contains("MoveablePlatform at (1.50, -1.00)", Show("MoveablePlatform#2"));
        Assert.Contains("Block at (0.00, 1.50)", Show("Level7"));
        Run("swipe -2 1.2 2 1.2", "wait 2");
        string effects = Show("EffectManager");
        Assert.Contains("StarPopUp(Clone)", effects);
        Assert.Contains("ExplodeFirework(Clone)", effects);
    }

    [Fact]
    public void LimitedMode2AndMode3LevelsAllowTheirOneCut()
    {
        // Levels 14 and 24 allow a single cut, and that one cut passes each with 3 medals.
        Start(Finished(23).Concat(noTutorials).ToArray());
        Open(14);
        Run("swipe -2 1.5 2 1.5", "wait 2");
        Assert.Contains("CutText: \"1/1\"", Show("GameUI"));
        Assert.Equal(3, Pref("TotalStar_Level14"));
        Run("send GameController Close", "wait 2");
        Open(24);
        Run("swipe -2 0.8 2 0.8", "wait 3");
        Assert.Equal(3, Pref("TotalStar_Level24"));
    }

    [Fact]
    public void SwipesThatCutNothingDoNotCount()
    {
        Start(Finished(1).Concat(noTutorials).ToArray());
        Open(1);
        // A swipe below the shape and swipes covering only half the width cut nothing, so the
        // count stays 0 and no block clone appears.
        Run("swipe -2 -1 2 -1", "swipe 0 1.5 2 1.5", "swipe -2 1.5 0 1.5", "wait 1");
        Assert.Contains("CutText: \"0\"", Show("GameUI"));
        Assert.DoesNotContain("Block(Clone)", Show("Level1"));
    }

    [Fact]
    public void RetryPlaysAFreshLevel()
    {
        Start(Finished(2).Concat(noTutorials).ToArray());
        Open(2);
        // Retry clears the earlier cut and its block. The same cut then reaches the same 20% and
        // shows no result.
        Run("swipe -2 0.9 2 0.9", "wait 2", "send GameController Retry", "wait 1");
        Assert.Contains("CutText: \"0\"", Show("GameUI"));
        Assert.DoesNotContain("Block(Clone)", Show("Level2"));
        Run("swipe -2 0.9 2 0.9", "wait 2");
        Assert.Contains("RequirementText: \"20%/40%\"", Show("GameUI"));
        Assert.Equal("", Show("ResultPanel"));
        Run("send GameController Close", "wait 2");
        Open(3);
        // Retry during the laser brings back the star box and resets the requirement. No result
        // appears, even after the time the laser needed before.
        Run("swipe -2 0.8 2 0.8", "wait 0.6", "send GameController Retry", "wait 2.5");
        Assert.Contains("StarBox", Show("Level3"));
        Assert.Contains("RequirementText: \"0/1\"", Show("GameUI"));
        Assert.Equal("", Show("ResultPanel"));
    }
}
