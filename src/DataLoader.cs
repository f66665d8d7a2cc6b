/*
 * Builds level lists for three modes and returns them in the order normal, hardest, challenge.
 * Levels in each list are numbered from 1. Normal gets the smaller of chapters times levels per
 * chapter and totalLevel, which is 336 with the defaults. Hardest and challenge both use the
 * hardest-mode counts, so each gets 12 levels.
 */
using UnityEngine;

public class DataLoader : MonoBehaviour
{
    public static DataLoader Instance;

    private void Awake()
    {
        Instance = this;
    }

    public Data[] Load()
    {
        Data[] allData = new Data[3];
        Data data = new Data();
        for (int level = 0; level < Controller.totalLevelPerChapter * Controller.totalChapter && level < Controller.totalLevel; level++)
        {
            data.Add(new LevelData((level + 1), GameMode.normal));

        }
        allData[0] = data;

        Data data1 = new Data();
        for (int level = 0; level < Controller.totalHardestLevelPerChapter * Controller.totalHardestChapter && level < Controller.totalHardestLevel; level++)
        {
            data1.Add(new LevelData((level + 1), GameMode.hardest));
        }
        allData[1] = data1;

        Data data2 = new Data();
        for (int level = 0; level < Controller.totalHardestLevelPerChapter * Controller.totalHardestChapter && level < Controller.totalHardestLevel; level++)
        {
            data2.Add(new LevelData((level + 1), GameMode.challenge));
        }
        allData[2] = data2;

        return allData;
    }
}
