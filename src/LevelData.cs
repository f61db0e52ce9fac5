/*
 * Serializable per-level record; only globalLevelNumber skips serialization, and LevelDatabase
 * sets it to the level's index in its data array.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelData
{
    public string levelName;
    public string nextLevel;
    public string prerequisite;
    public int goalSeconds;
    public int starsRequired;
    public int gearCost;
    public bool includeInBuild;
    public bool isRegularLevel;
    public bool isFree;
    public string levelFileName;
    [NonSerialized]
    public int globalLevelNumber;
}
