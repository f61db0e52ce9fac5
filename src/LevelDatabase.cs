/*
 * Holds the level list and build settings as a scene-wide singleton. Awake publishes the instance
 * through Inst, numbers each level by its position in data, and indexes it both by level name and
 * by scene file name, so the string indexer resolves either. OnDestroy clears Inst.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BuildConfig
{
    public Texture2D[] iOSIcons;
    public Texture2D[] AndroidIcons;
    public string[] flags;
    [NonSerialized]
    public string[] preFlags;
    public void Init(){}
}

[Serializable]
public class SKUData
{
    public BuildConfig options;
    public string manifest;
}

public class LevelDatabase : ReloadableMonoBehaviour
{
    public LevelData[] data;

    public BuildConfig debugBuildOptions;
    public BuildConfig releaseBuildOptions;
    public BuildConfig finalBuildOptions;
    public SKUData androidMarket;
    public SKUData verizonMarket;
    public BuildConfig liteOptions;
    public BuildConfig HDOptions;
    public BuildConfig phoneOnlyOptions;
    public BuildConfig unlimitedOptions;
    public float buildVersion;
    public int buildVersionCode;

    Dictionary<string, LevelData> mLevelDict;
    Dictionary<string, LevelData> mSceneDict;

    static LevelDatabase sInst;

    public void ClearBuildConfigChanged(){}

    public static LevelDatabase Inst { get { return sInst; } }

    /// <summary>
    /// The level by its name, else by its scene's file name; null when neither is known.
    /// </summary>
    public LevelData this[string levelName]
    {
        get
        {
            LevelData level;
            // Level names are tried first, so a scene file name that equals another level's name
            // returns that level. The dictionaries exist only after Awake.
            if (mLevelDict.TryGetValue(levelName, out level) || mSceneDict.TryGetValue(levelName, out level))
            {
                return level;
            }
            return null;
        }
    }

    void Awake()
    {
        sInst = this;
        mLevelDict = new Dictionary<string, LevelData>();
        mSceneDict = new Dictionary<string, LevelData>();
        for (int i = 0; i < data.Length; ++i)
        {
            data[i].globalLevelNumber = i;
            // Repeated names overwrite earlier ones, so the last entry wins. A level without a
            // file name is stored under the empty string.
            mLevelDict[data[i].levelName] = data[i];
            mSceneDict[data[i].levelFileName ?? ""] = data[i];
        }
    }

    void OnDestroy()
    {
        sInst = null;
    }
}
