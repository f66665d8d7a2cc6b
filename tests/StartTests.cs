using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void J1_Start()
    {
        Start(Finished(2));
        Assert.Contains("\"6\"", Show("TotalMedalText"));
        Assert.Contains("00</color>2/336", Show("CurrentLevelText"));
        Assert.Contains("(Level 3)", Show("PlayButtonText"));
        Assert.Contains("\"6/84\"", Show("Chapter(Clone)#1"));
    }
}
