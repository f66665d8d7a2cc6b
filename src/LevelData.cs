/*
 * Holds a level's number and game mode, plus a link to the following level that Data.Add fills in.
 */
using UnityEngine;

[System.Serializable]
public class LevelData : MonoBehaviour
{
    public int level;
    public GameMode mode; 


    public LevelData next;

    public LevelData(int level, GameMode mode)
    {
        this.level = level;
        this.mode = mode; 
    }


}
