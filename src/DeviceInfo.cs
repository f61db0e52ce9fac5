/*
 * Device facts. Most are constants with empty, zero or unknown values. The current language,
 * whether music is playing and the memory in use come from native functions linked into the app.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public class DeviceInfo
{
	const float defaultEditorDpi = 160f;	// Phone default
	
	public const ANDROID_VERSION Version = ANDROID_VERSION.UNKNOWN;
	public const string PackagePath = "";
	
	public const string DeviceID = "Unknown Device";
	/// <summary>
	/// The only field that can be set. Nothing here sets it.
	/// </summary>
	public static string PrimaryAccount;
    public const int TotalMemory = 0;
	public const int CPUMHz = 0;
	
	public const string GLVersion = "";
	public const string GLVendor = "";
	public const string GLRendererName = "";
	
	public const string PhoneModel = "";
	
	public const bool DoesKeyBoardExist = true;
	public const bool IsSlideOpen = false;
	
	public const int ProcessCount = 0;
	public const int ServiceCount = 0;
	
	public const bool IsBadMultitouch = false;
	
	public const bool IsPlaystationPhone = false;

    /// <summary>
    /// Returns a language code. LocalizationScaleFX compares it with codes such as "ja".
    /// </summary>
    [DllImport("__Internal")]
    public static extern string DI_GetCurrentLanguage();

    [DllImport("__Internal")]
    public static extern bool DI_IsMusicPlaying();

    [DllImport("__Internal")]
    public static extern int DI_GetCurrentUsedMemory();

    static string sLanguage = null;
}
