using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
public class SyncedFloat : IStorable
{
    public object Clone() { return MemberwiseClone(); }

    public SyncedFloat original = null;
    public float synced;
    public float current;

    public void Sync(string name)
    {
        GamePrefs.Set(name, synced);
        GamePrefs.Set(name + "_new", current);
    }

    public void Merge(string name, SyncedFloat server, bool noNegative = true)
    {
        float prev = original.synced;
        float mine = current;
        float others = server.current;

        float output = (others - prev) + mine;

        if (noNegative && output < 0)
        {
            output = 0;
        }
        current = synced = output;
        Sync(name);
        original.synced = synced;
    }
}

[Serializable]
public class SyncedInt : IStorable
{
    public object Clone() { return MemberwiseClone(); }

    public SyncedInt original = null;
    public int synced;
    public int current;

    public void Sync(string name)
    {
        GamePrefs.Set(name, synced);
        GamePrefs.Set(name + "_new", current);
    }

    public void Merge(string name, SyncedInt server, bool noNegative = true)
    {
        int prev = original.synced;
        int mine = current;
        int others = server.current;

        int output = (others - prev) + mine;
        Debug.Log("Before: " + mine);
        Debug.Log("Delta: " + (others - prev));
        Debug.Log("After: " + output);
        if (noNegative && output < 0)
        {
            output = 0;
        }
        current = synced = output;
        Sync(name);
        original.synced = synced;
    }
}

public partial class GamePrefs
{
    private const string GAME_NAME = "CordySky_Enc";
    private static Dictionary<string, Merge> sMergeMap = new Dictionary<string, Merge>();

    private static Dictionary<string, Node> sCache = new Dictionary<string, Node>();
    public static bool sIsLoaded = false;
    private static bool sAbort = false;

    [System.Diagnostics.Conditional("DEVELOPMENT_BUILD")]
    private static void DebugLog(string msg)
    {
        Debug.Log("GamePrefs: " + msg);
    }

    #region Encryption
    // Maybe "encryption" is not the right work to use here.
    public class Node
    {
        public bool isDirty;
        public bool isWriting;
        public System.Object data;

        public Node(bool dirty, System.Object d)
        {
            isDirty = dirty;
            data = d;
        }
    }


    static string ENC_KEY;


    // http://stackoverflow.com/questions/7964498/c-sharp-convert-hashtable-to-json
    public static void Set<T>(string key, T value)
    {
        #region Setter methods
        Merge mergeMethod = null;
        if (sMergeMap.ContainsKey(key)) mergeMethod = sMergeMap[key];

        T storeValue = value;
        if (sTypeMap.ContainsKey(key))
        {
            var hasCast = false;
            T originalVal;
            TryParse(key, out originalVal);
            if (mergeMethod != null)
            {
                // First arg is always the new object (which is created from the second in this case)
                storeValue = (T) mergeMethod(System.Activator.CreateInstance(typeof(T)), value);
                hasCast = true;
            }
            if (!hasCast)
            {
                try
                {
                    if (originalVal != null && !originalVal.Equals(value))
                    {
                        Debug.LogWarning(key + " has originally set as a " + sTypeMap[key] + " type, but " + originalVal.GetType() +
                             " is being written into it.");
                    }
                    storeValue = (T)Convert.ChangeType(value, Type.GetTypeCode(typeof(T)));
                }
                catch (OverflowException) { }
                catch (InvalidCastException)
                {
                    storeValue = value;
                }
            }
        }
        else
        {
            sTypeMap[key] = typeof(T);
        }
        #endregion

        #region Write to the hashtable and writing methods
        sCache[key] = new Node(true, storeValue);

        switch (Type.GetTypeCode(typeof(T)))
        {
            // This is all a big fucking hack because Merge will EXPLODE with an enum value.
            case TypeCode.SByte:
                var b = (sbyte)Convert.ChangeType(storeValue, TypeCode.SByte);

                if (mergeMethod != null)
                {
                    mergeMethod(new sbyte(), (sbyte)Convert.ChangeType(value, TypeCode.SByte));
                    b = (sbyte)Convert.ChangeType(storeValue, TypeCode.SByte);

                    if (storeValue.GetType().GetField("original") != null) storeValue.GetType().GetField("original").SetValue(null, b);
                }
                PlayerPrefs.SetString(key, Convert.ToString(b));

                DebugLog("Successfully wrote " + storeValue + " to the cache and preferences under " + key);
                break;
            case TypeCode.Int32:
                var i = (int)Convert.ChangeType(storeValue, TypeCode.Int32);

                if (mergeMethod != null)
				{
                    mergeMethod(0, (int)Convert.ChangeType(value, TypeCode.Int32));
                    i = (int)Convert.ChangeType(storeValue, TypeCode.Int32);

                    if (storeValue.GetType().GetField("original") != null) storeValue.GetType().GetField("original").SetValue(null, i);
                }
                PlayerPrefs.SetString(key, Convert.ToString(i));

                DebugLog("Successfully wrote " + storeValue + " to the cache and preferences under " + key);
                break;
            case TypeCode.Single:
                var f = (float)Convert.ChangeType(storeValue, TypeCode.Single);

                if (mergeMethod != null)
                {
                    mergeMethod((float)0, (float)Convert.ChangeType(value, TypeCode.Single));
                    f = (float)Convert.ChangeType(storeValue, TypeCode.Single);

                    if (storeValue.GetType().GetField("original") != null) storeValue.GetType().GetField("original").SetValue(null, f);
                }
                PlayerPrefs.SetString(key, Convert.ToString(f));

                DebugLog("Successfully wrote " + storeValue + " to the cache and preferences under " + key);
                break;
            case TypeCode.Object:
                if (storeValue.GetType() == typeof(AssetMap.Entry))
                {
                    return;
                }
                IndirectReference added = null;
                if (value is UnityEngine.Object)
				{
					added = new IndirectReference();
					added.Set((UnityEngine.Object)(object)value, false);
				}
                using (var sw = new System.IO.StringWriter())
                {
                    JSON.Output.toJson(typeof(T), value, sw);
#if DEVELOPMENT_BUILD
                    Hashtable h = null;
                    h = JSON.Input.Json.fromJson(new StringReader(sw.ToString())) as Hashtable;
                    if (h.Count > 0)
                    {
                        string str = string.Empty;
                        foreach (DictionaryEntry de in h)
                        {
                            str += '\t' + (string)de.Key + " = " + de.Value + '\n';
                        }
                        DebugLog("Pretty log of the serialization for " + key + ":\n" + str);
                    }
#endif

                    PlayerPrefs.SetString(key, sw.ToString());
                    DebugLog("Successfully wrote " + storeValue + " to the cache and preferences under " + key);
                }
                if (added != null) sCache.Remove(added.key);
                break;
        }
        #endregion
    }
    /// <summary>
    /// Sets the value, and with forceNow writes every value to the save file at once.
    /// </summary>
    public static void Set<T>(string key, T value, bool forceNow)
    {
        Set(key, value);
        if (forceNow)
        {
            SaveForce();
        }
    }

    /// <summary>
    /// The value under the key as T, or T's default when there is none.
    /// </summary>
    public static T Get<T>(string key)
    {
        T value;
        TryParse(key, out value);
        return value;
    }

    /// <summary>
    /// Reads the key as T: the cached value, else the text written to PlayerPrefs, parsed. Values
    /// loaded from the save file before their type was known are turned into T here.
    /// </summary>
    public static bool TryParse<T>(string key, out T value)
    {
        value = default(T);
        Node node;
        object data;
        if (sCache.TryGetValue(key, out node))
        {
            data = node.data;
        }
        else if (PlayerPrefs.HasKey(key))
        {
            data = JSON.Input.Json.fromJson(new StringReader(PlayerPrefs.GetString(key)));
        }
        else
        {
            return false;
        }

        if (data is T)
        {
            value = (T)data;
        }
        else if (typeof(T).IsEnum)
        {
            value = (T)JSON.Input.Json.enumFromJson(typeof(T), data);
        }
        else
        {
            value = (T)JSON.Input.Json.toObject(typeof(T), data);
        }
        return true;
    }

    static Dictionary<string, System.Type> sTypeMap = new Dictionary<string, System.Type>();

    public class FileArgs
    {
        public string key;
        public byte[] data;

        public FileArgs(string k, byte[] d)
        {
            key = k;
            data = d;
        }
    }

    static System.Collections.IEnumerator currentAsyncProc = null;
    static Node currentAsyncNode = null;
    #endregion

    public static void DeleteKey(string key)
    {
        sCache.Remove(key);
        PlayerPrefs.DeleteKey(key);
		DebugLog("Successfully deleted " + key + " from the cache and preferences");
    }

    public static void DeleteAll()
    {
        sCache.Clear();
		PlayerPrefs.DeleteAll();
		DebugLog("Successfully deleted all keys from the cache and preferences");
    }

    public static void SaveFinish()
    {
        foreach (var pair in sCache)
        {
            var node = pair.Value;
            if (!node.isDirty || node.isWriting) continue; 

            node.isWriting = true;

            SaveForce();
            node.isDirty = false;
            node.isWriting = false;
        }
    }

    public static void SaveForce()
    {
        // A save file that could not be read is kept rather than overwritten.
        if (sAbort) return;
        FileArgs arg = null;

        var random = new System.Random();
        {
            var table = new System.Collections.Hashtable();
            foreach (KeyValuePair<string, Node> pair in sCache)
            {
                var val = pair.Value.data;
                if (val is IndirectReference)	{
					var reference = (IndirectReference) val;
					if (!string.IsNullOrEmpty(reference.key))
						table.Add(pair.Key, reference.key);
					continue;
				}
                table.Add(pair.Key, pair.Value.data);
            }
            table["JSON_Encoding"] = random.Next(0, 20);
            var writer = new StringWriter();
            JSON.Output.toJson(table, writer);
            arg = new FileArgs(GAME_NAME, Encoding.UTF8.GetBytes(writer.ToString()));
        }
        if (arg == null) return;

        var path = Application.persistentDataPath + "/" + arg.key + ".dat";
        var tempPath = Application.persistentDataPath + "/_tmp" + arg.key + ".dat";
        var backupPath = Application.persistentDataPath + "/bak" + arg.key + ".dat";
        FileStream fs = null;
        while (fs == null)
        {
            try
            {
                fs = new System.IO.FileStream(tempPath, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            }
            catch (System.IO.IOException)
            {
                try
                {
                    fs.Close();
                }
                catch (Exception) { }
                fs = null;
                continue;
            }

            var bytesWritten = 0;

            while (bytesWritten < arg.data.Length)
            {
                var frameBytes = 0;
                while (frameBytes < 32768 && bytesWritten < arg.data.Length)
                {
                    fs.WriteByte(arg.data[bytesWritten]);
                    frameBytes++;
                    bytesWritten++;
                }

                fs.Flush();
            }

            fs.Close();

            bool hasError = true;
            while (hasError)
            {
                if (File.Exists(backupPath)) File.Delete(backupPath);
                hasError = false;
                try
                {
                    if (File.Exists(path)) File.Move(path, backupPath);
                }
                catch (Exception)
                {
                    hasError = true;
                }
            }

            hasError = true;
            while (hasError)
            {
                hasError = false;
                try
                {
                    File.Move(tempPath, path);
                }
                catch (System.Exception)
                {
                    hasError = true;
                }
            }

            if (File.Exists(tempPath)) File.Delete(tempPath);

            if (File.Exists(backupPath)) File.Delete(backupPath);

            return;
        }
    }

    public static void Load()
    {
        if (sIsLoaded) return;
        var path = Application.persistentDataPath + "/" + GAME_NAME + ".dat";
        try
        {
            if (File.Exists(path))
            {
                FileStream stream = File.OpenRead(path);
                string text = null;
                if (stream != null)
                {
                    StreamReader reader = new StreamReader(stream);
                    text = reader.ReadToEnd();
                    stream.Close();
                }
                if (text != null)
                {
                    var table = JSON.Input.Json.fromJson(new StringReader(text)) as Hashtable;
                    if (table != null)
					{
						foreach (DictionaryEntry de in table)
						{
							string key = (string)de.Key;
								var type = sTypeMap.ContainsKey(key) ? sTypeMap[key] : null;

								if (type == typeof(IndirectReference) && de.Value is string) {
									GamePrefs.Set(key, IndirectAssetDatabase.Inst[(string)de.Value]);
									continue;
								}

							try
							{

								if (type.IsEnum == true)
								{
									GamePrefs.Set(key, JSON.Input.Json.enumFromJson(type, de.Value));
								}
								else
								{
									GamePrefs.Set(key, JSON.Input.Json.toObject(type, de.Value));
								}
							}
							catch (Exception)
							{
								Debug.LogWarning("Could not parse " + de.Key + " into a type.");
								GamePrefs.Set(key, de.Value);
							}
						}
					}
                    else
                    {
                        Debug.LogError("Your GamePrefs file for CordySky is corrupted.");
                        sAbort = true;
                    }
                }
            }
            else
            {
                Debug.LogError("Your GamePrefs file for CordySky doesn't exist. This may be because another app that was running has corrupted it.\n" +
                    "Please restart your phone to avoid this message and to ensure no loss of data.");
            }
        }
        catch (Exception)
        {
            Debug.LogError("Error opening the GamePrefs file.");
            sAbort = true;
        }
        
        sIsLoaded = true;
    }
}
