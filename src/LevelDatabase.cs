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

    public LevelData this[string levelName]{get{return null;}}

    void Awake(){}

    void OnDestroy(){}
}
