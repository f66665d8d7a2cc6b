/*
 * Checks the saved-progress rules and level data: star totals per level, chapter and mode,
 * finished-level counts and the hardest-mode unlock, built-in free hint levels and hint counters,
 * and how loaded levels link to one another.
 */
using System.Linq;
using Xunit;

public class RulesTests : GameTest
{
    [Fact]
    public void StarsOnlyRiseAndCountInEveryChapter()
    {
        Start();
        PrefInfo.SetTotalStarForLevel(200, 3, GameMode.normal);
        // A lower score of 1 after 3 must not replace the stored value, so the level keeps 3.
        PrefInfo.SetTotalStarForLevel(200, 1, GameMode.normal);
        PrefInfo.SetTotalStarForLevel(2, 2, GameMode.hardest);
        Assert.Equal(3, PrefInfo.GetTotalStarForLevel(200, GameMode.normal));
        // Level 200 is expected to count toward chapter 8's total.
        Assert.Equal(3, PrefInfo.GetTotalStarForChapter(8, GameMode.normal));
        Assert.Equal(3, PrefInfo.GetTotalStar(GameMode.normal));
        Assert.Equal(2, PrefInfo.GetTotalStar(GameMode.hardest));
    }

    [Fact]
    public void FinishedLevelsCountAndUnlockHardestModeAtLevel100()
    {
        Start(Finished(99));
        Assert.Equal(99, PrefInfo.GetTotalFinishedLevel(GameMode.normal));
        Assert.False(PrefInfo.IsHardestModeUnlocked());
        // Ninety-nine finished levels are not enough, and the hundredth turns the unlock on.
        PrefInfo.SetLevelFinished(100, GameMode.normal);
        Assert.True(PrefInfo.IsHardestModeUnlocked());
        Assert.Equal(0, PrefInfo.GetTotalFinishedLevel(GameMode.hardest));
    }

    [Fact]
    public void FreeHintLevelsAndStoredHints()
    {
        Start();
        int[] free = { 1, 2, 6, 16, 21, 27, 31, 57, 85 };
        // Only these nine normal levels report a hint before any is set.
        Assert.Equal(free, Enumerable.Range(1, 336).Where(level => PrefInfo.IsHintUsedForThisLevel(level, GameMode.normal)).OrderBy(l => l));
        Assert.False(PrefInfo.IsHintUsedForThisLevel(1, GameMode.hardest));
        PrefInfo.SetLevelHint(3, GameMode.normal);
        Assert.True(PrefInfo.IsHintUsedForThisLevel(3, GameMode.normal));
        Assert.Equal(1, PrefInfo.GetTotalHint());
        // One hint set by the test gives a skip count of 1 as well.
        Assert.Equal(1, PrefInfo.GetTotalSkip());
    }

    [Fact]
    public void LevelsAreChainedByNext()
    {
        Start();
        Data[] data = DataLoader.Instance.Load();
        // Three data sets are expected, and the second holds hardest-mode levels.
        Assert.Equal(new[] { 336, 12, 12 }, data.Select(d => d.Count()));
        Assert.Equal(2, data[0].Get(1).next.level);
        Assert.Null(data[0].Get(336).next);
        // Asking past the last level gives null rather than failing.
        Assert.Null(data[0].Get(337));
        Assert.Equal(GameMode.hardest, data[1].Get(12).mode);
    }
}
