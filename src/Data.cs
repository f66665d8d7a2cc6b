/*
 * Keeps LevelData entries in order and links each added entry to the one before it through its
 * next field, so levels can be walked or fetched by number.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class Data : MonoBehaviour {
    public List<LevelData> data;
    public Data()
    {
        data = new List<LevelData>();
    }

    public void Add(LevelData levelData)
    {
        if (Count() >= 1)
        {
            data[Count() - 1].next = levelData;
        }

        data.Add(levelData);
    }

    /// <summary>
    /// The level number is 1-based: with 3 entries, Get(3) returns data[2] and Get(4) returns null.
    /// </summary>
    public LevelData Get(int level)
    {
        if (data.Count < level)
        {
            return null;
        }
        return data[level-1];
    }

    public int Count()
    {
        return data.Count;
    }
}
