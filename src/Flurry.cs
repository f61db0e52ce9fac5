using UnityEngine;
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

public class Flurry : MonoBehaviour
{
	public enum Gender
	{
		MALE			= 0,
		FEMALE          = 1
	}
	
	public void logEvent( string eventId )
	{
		FA_LogEventTimed( eventId, false );
	}
	
	public void logEvent( string eventId, bool timed )
	{
		FA_LogEventTimed( eventId, timed );
	}
	
	public void logEvent( string eventId, Dictionary<string, string> parameters )
	{
		logEvent( eventId, parameters, false );
	}
	
	public void logEvent( string eventId, Dictionary<string, string> parameters, bool timed )
	{
		string keys = string.Empty;
		string values = string.Empty;
		if ( parameters != null ) {
			keys = string.Join( ",", new List<string>( parameters.Keys ).ToArray() );
			values = string.Join( ",", new List<string>( parameters.Values ).ToArray() );
		}
		FA_LogEventWithParametersTimed( eventId, keys, values, timed );
	}

    public void endTimedEvent( string eventId )
    {
        FA_EndTimedEvent(eventId);
    }

    public void onPageView()
    {
        FA_LogPageView();
    }

	public void setUseHttps( bool useHttps )
	{
	}

	public void setUserId( string userId )
	{
		FA_SetUserId( userId );
	}
	
	public void setAge( int age )
	{
		FA_SetAge( age );
	}
	
	public void setGender( Gender gender )
	{
		FA_SetGender( gender.ToString() );
	}

    static Flurry mInst;
    bool mInSession;

#if !UNITY_EDITOR
	[DllImport ("__Internal")]
	public static extern void FA_StartSession( string apiKey,  bool log );
	
	[DllImport( "__Internal" )]
	public static extern void FA_LogEvent( string eventName );
	
	[DllImport( "__Internal" )]
	public static extern void FA_LogEventTimed( string eventName, bool timed );
	
	[DllImport( "__Internal" )]
	public static extern void FA_LogEventWithParameters( string eventName, string parameterKeyArrays, string parameterValueArrays );
	
	[DllImport( "__Internal" )]
	public static extern void FA_LogEventWithParametersTimed( string eventName, string parameterKeyArrays, string parameterValueArrays, bool timed );

    [DllImport("__Internal")]
    public static extern void FA_EndTimedEvent(string eventName);

    [DllImport("__Internal")]
    public static extern void FA_LogPageView();

	[DllImport( "__Internal" )]
	public static extern void FA_SetUserId( string userId );
	
	[DllImport( "__Internal" )]
	public static extern void FA_SetAge( int age );
	
	[DllImport( "__Internal" )]
	public static extern void FA_SetGender( string gender );
#elif UNITY_EDITOR
	public static void FA_StartSession( string apiKey,  bool log ) { print( "FA_StartSession," + apiKey + "," + log ); }
	
	public static void FA_LogEvent( string eventName ) { print( "FA_LogEvent," + eventName ); }
	
	public static void FA_LogEventTimed( string eventName, bool timed ) { print( "FA_LogEventTimed," + eventName + "," + timed ); }
	
	public static void FA_LogEventWithParameters( string eventName, string parameterKeyArrays, string parameterValueArrays ) { print( "FA_LogEventWithParameters," + eventName + "," + parameterKeyArrays + "," + parameterValueArrays ); }
	
	public static void FA_LogEventWithParametersTimed( string eventName, string parameterKeyArrays, string parameterValueArrays, bool timed ) { 
		print( "FA_LogEventWithParametersTimed," + eventName + "," + parameterKeyArrays + "," + parameterValueArrays + "," + timed );
		
		print( "<LogEvent>" );
		
		print( "<Entry event=\"" + eventName + "\">" );
		
		int i, keyArrayLength = parameterKeyArrays.Split(',').Length, valueArrayLength = parameterValueArrays.Split(',').Length;
		
		if ( keyArrayLength != valueArrayLength ) {
			print( "Uneven key and value arrays count: " + keyArrayLength + " <==> " + valueArrayLength );
		}
		
		for ( i = 0; i < keyArrayLength; i++ ) {
			print( "<Parameter parameter=\"" + parameterKeyArrays.Split(',')[i] + "\">" );
			print( "<Value>" + parameterValueArrays.Split(',')[i] + "</Value>");
			print( "</Parameter>" );
		}
		
		print( "</Entry>" );
		print( "</LogEvent>");
	}

    public static void FA_EndTimedEvent(string eventName)
    {
        print("FA_EndTimedEvent," + eventName);
    }

    public static void FA_LogPageView()
    {
        print("FA_LogPageView");
    }
	
	public static void FA_SetUserId( string userId ) { print( "FA_SetUserId," + userId ); }
	
	public static void FA_SetAge( int age ) { print( "FA_SetAge," + age ); }
	
	public static void FA_SetGender( string gender ) { print( "FA_SetGender," + gender ); }
	#else
	public static void FA_StartSession( string apiKey,  bool log ) {}
	
	public static void FA_LogEvent( string eventName ) {}
	
	public static void FA_LogEventTimed( string eventName, bool timed ) {}
	
	public static void FA_LogEventWithParameters( string eventName, string parameterKeyArrays, string parameterValueArrays ) {}
	
	public static void FA_LogEventWithParametersTimed( string eventName, string parameterKeyArrays, string parameterValueArrays, bool timed ) {}

    public static void FA_EndTimedEvent( string eventName ) {}

    public static void FA_LogPageView() {}
	
	public static void FA_SetUserId( string userId ) {}
	
	public static void FA_SetAge( int age ) {}
	
	public static void FA_SetGender( string gender ){ }
#endif
    bool mEnableLog = false;
    static string FlurryUniqueApplicationKey = null;
    void StartFlurry()
    {
		if ( !mInSession ) {
			mInSession = true;
			FA_StartSession( FlurryUniqueApplicationKey, mEnableLog );
		}
    }
	
	void EndFlurry()
    {
		
    }
	   
    void OnApplicationFocus( bool focus )
    {
    }
	
	void OnApplicationQuit()
	{
	}
	
	void Awake()
	{
	    print("mInst" + (mInst != null));
		if ( mInst == null ) {
			GameObject.DontDestroyOnLoad(gameObject);
			
			mInst = this;
			
			using ( AndroidJavaClass cls_Environment = new AndroidJavaClass( "android.os.Environment" ) ) {
                if (cls_Environment.CallStatic<string>("getExternalStorageState").Equals(cls_Environment.GetStatic<string>("MEDIA_MOUNTED"))){
				    using ( AndroidJavaObject obj_ExternalStorageDirectory = cls_Environment.CallStatic<AndroidJavaObject>( "getExternalStorageDirectory" ) ) {
					    using ( AndroidJavaObject obj_File = new AndroidJavaObject( "java.io.File", obj_ExternalStorageDirectory, "Android/data/peltavo.com.flurryapikey" ) ) {
						    if ( !obj_File.Call<bool>( "exists" ) || obj_File.Call<string>( "getText" ).Equals( String.Empty ) ) {
                                FlurryUniqueApplicationKey = "YOUR_FLURRY_API_KEY";
			                    print( "FlurryKeyPath : \"" + obj_File.Call<String>( "getAbsolutePath" ) + "\"" );
			
			                    using ( AndroidJavaClass unityClass = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) ) {
				                    using ( AndroidJavaObject obj_Activity = unityClass.GetStatic<AndroidJavaObject>( "currentActivity" ) ) {
					                    String FlurryAgentClass = "com.flurry.android.FlurryAgent";
					
					                    if ( !mEnableLog ) {
						                    FlurryAgentClass += ".WRAPPER";
					                    }
					
					                    IntPtr FlurryAgentClassPtr = AndroidJNI.FindClass( FlurryAgentClass );
					                    IntPtr FlurryAgentPtr = AndroidJNI.NewObject( FlurryAgentClassPtr, AndroidJNI.GetMethodID( FlurryAgentClassPtr, "<init>", "()V" ), new jvalue[]{} );

                                        IntPtr SetLogEnabledPtr = AndroidJNI.GetMethodID(FlurryAgentClassPtr, "setLogEnabled", "(Z)V");
                                        AndroidJNI.CallVoidMethod(FlurryAgentPtr, SetLogEnabledPtr, new jvalue[]{ new jvalue(){ z = mEnableLog } });

                                        IntPtr SetContinueSessionPtr = AndroidJNI.GetMethodID(FlurryAgentClassPtr, "setContinueSessionMillis", "(J)Lcom/flurry/android/FlurryAgent;");
                                        AndroidJNI.CallObjectMethod(FlurryAgentPtr, SetContinueSessionPtr, new jvalue[] { new jvalue() { j = 1000L * Sessions.SESSION_TIMEOUT_TIME } });

					                    IntPtr OnStartSessionPtr = AndroidJNI.GetMethodID( FlurryAgentClassPtr, "onStartSession", "(Landroid/content/Context;Ljava/lang/String;)V" );
					                    AndroidJNI.CallVoidMethod( FlurryAgentPtr, OnStartSessionPtr, new jvalue[]{ new jvalue(){ l = obj_Activity.GetRawObject() }, new jvalue(){ l = AndroidJNI.NewStringUTF( FlurryUniqueApplicationKey ) } } );					
				                    }
			                    }
		                    }
                        }
                    }
                }
			}
		}
	}
}
