/*
 * Holds news-feed entries, each with per-language titles and messages for Android and iOS, plus a
 * persisted per-feed record of state and last day shown, keyed by ID. Awake loads that dictionary
 * and the last server access value from GamePrefs, and OnDestroy writes them back, so the state
 * survives scene changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class News : ReloadableMonoBehaviour
{
	/// <summary>
	/// GamePrefs keys read in Load and written in Save.
	/// </summary>
	public const string KEY_SAVE_DATA = "NEWS_mSavedData";
	public const string KEY_SERVER_ACCESS = "NEWS_mLastServerAccess";
	
	private const string URL = "http://news.example/Cordy2Config/Cordy2News.csv";
	
	private const float MAX_WAIT_TIME = 20.0f;
	private const int DAY_INTERVAL = 1;
	
	private static News sInst = null;
	
	public enum FeedType
	{
		Disabled,
		Info,
		Link,
		Data,
		Update
	}
	
	public enum FeedState
	{
		New,
		Pending,
		Read
	}
	
	[System.Serializable]
	public class Feed
	{
		public string ID;
        public bool android;
        public bool ios;
		public FeedType Type;
		public float UpdateVersion = 0.0f;
        public string Link = null;
		public string TitleEnglish;
		public string MessageEnglish;
		public string TitleJapanese;
		public string MessageJapanse;
		public string TitleChinese;
		public string MessageChinese;
		public string TitleKorean;
		public string MessageKorean;
		public string TitleFrench;
		public string MessageFrench;
		public string TitleGerman;
		public string MessageGerman;
		public string TitleItalian;
		public string MessageItalian;
		public string TitleSpanish;
		public string MessageSpanish;
        public string LinkIOS = null;
        public string TitleEnglishIOS;
        public string MessageEnglishIOS;
        public string TitleJapaneseIOS;
        public string MessageJapanseIOS;
        public string TitleChineseIOS;
        public string MessageChineseIOS;
        public string TitleKoreanIOS;
        public string MessageKoreanIOS;
        public string TitleFrenchIOS;
        public string MessageFrenchIOS;
        public string TitleGermanIOS;
        public string MessageGermanIOS;
        public string TitleItalianIOS;
        public string MessageItalianIOS;
        public string TitleSpanishIOS;
        public string MessageSpanishIOS;
		public FeedState State = FeedState.New;
		/// <summary>
		/// Starts one DAY_INTERVAL before day zero, which is -1 with the interval of 1.
		/// </summary>
		public int LastDayShowed = -DAY_INTERVAL;
	}
	
	/// <summary>
	/// The persisted part of a Feed: its ID, state and last day shown.
	/// </summary>
	public class SavedData : IStorable
	{
		public object Clone() { return MemberwiseClone(); }

		public string ID;
		public FeedState State;
		public int LastDayShowed;
	}
	
	public TextAsset defaultNews;
	
	
	public Feed[] mFeeds;
	/// <summary>
	/// Excluded from Unity serialization, so it is false again whenever the object is loaded.
	/// </summary>
	[System.NonSerialized]
	public bool didGetData = false;
	
	private Dictionary<string, Feed> mDict = null;
	private Dictionary<string, SavedData> mSavedData = null;
	private int mStartIndex = 0;
	private int mCurrentIndex = 0;
	private int mLastServerAccess;
	
	void Awake ()
	{
		Load ();
	}
	
	void OnDestroy()
	{
		Save();
	}
	
	void Load()
	{
		// Only loads when nothing is held yet; the ?? fallback is mSavedData itself, still null
		// here, so a missing entry leaves it null and Save then skips that key.
		if ( mSavedData == null ) mSavedData = GamePrefs.Get<Dictionary<string, SavedData>>(KEY_SAVE_DATA) ?? mSavedData;
		mLastServerAccess = GamePrefs.Get<int>(KEY_SERVER_ACCESS);
	}
	
	void Save()
	{
		// The dictionary is written only when present; the access value always is.
		if ( mSavedData != null ) GamePrefs.Set(KEY_SAVE_DATA, mSavedData, true);
		GamePrefs.Set(KEY_SERVER_ACCESS, mLastServerAccess, true);
	}
	
}
