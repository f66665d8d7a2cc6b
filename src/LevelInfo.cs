/*
 * Serializable holder for a list of strings named playerPass, empty at creation.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class LevelInfo
{
    public List<string> playerPass = new List<string>();
    public LevelInfo()
    {
    }
}
