/// <summary>
/// Told by LevelMap.Finish when a level ends, with the map and its earned stars.
/// </summary>
public interface IOnLevelFinished
{
    void OnFinished(LevelMap levelMap, int totalStar = 0);
}
