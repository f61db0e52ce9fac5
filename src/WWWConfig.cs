/*
 * Downloads a JSON config from url when the object starts and keeps the parsed Hashtable in data;
 * status stays Pending until the attempt ends. An empty url, or a download that takes longer than
 * MaxWaitSec of scaled frame time, ends in Failure. Otherwise the text is parsed step by step. A
 * non-null result means Success, and defaults are added for any of the three keys that are
 * missing. Awake registers the object as the single static instance and logs a duplicate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WWWConfig : Dispatcher
{
    public const string kMarketKey = "MarketUrl";
    public const string kFaceBookKey = "FaceBook";
    public const string kTwitterKey = "Twitter";

    private static WWWConfig sInst;

    public enum Status
    {
        Pending = 0,
        Success = 1,
        Failure = 2
    };

    public string url;

    public Status status;
	public float MaxWaitSec;
	public Hashtable data;

    protected override void Awake()
    {
        if (sInst != null)
        {
            Debug.LogError("Multiple WWWConfig");
        }

        // The last Awake wins, and destroying any instance clears the reference.
        sInst = this;

        base.Awake();
    }

    void OnDestroy()
    {
        sInst = null;
    }
    
    /// <summary>
    /// Called only after data is non-null; existing values are kept.
    /// </summary>
    void AddDefaultData()
    {
        if (!data.ContainsKey(kFaceBookKey)) data[kFaceBookKey] = "https://www.facebook.com/ExampleGamePage";
        if (!data.ContainsKey(kTwitterKey)) data[kTwitterKey] = "https://twitter.com/@ExampleGamePage";
        if (!data.ContainsKey(kMarketKey)) data[kMarketKey] = "market://details?id=com.example.game";
    }

    IEnumerator Start()
    {
        if (url != "")
        {
            WWW www = new WWW(url);
            float t = 0;
            bool doOnce = true;

            while (!www.isDone)
            {
                t += Time.deltaTime;

                if (t > MaxWaitSec && doOnce)
                {
                    status = Status.Failure;
                    doOnce = false;
                    break;
                }

                yield return null;
            }

            if (status != Status.Failure)
            {
                // The deserializer is a coroutine: each of its steps is yielded, so parsing
                // spreads over frames, and its final Current is the parsed result.
                IEnumerator curr = Co.JSON.DeserializeObject(www.text);

                while (curr.MoveNext())
                {
                    yield return curr.Current;
                }

                data = (Hashtable)curr.Current;

                if (data != null)
                {
                    status = Status.Success;
                    AddDefaultData();
                }
                else
                {
                    status = Status.Failure;
                }
            }
        }
        else
        {
            status = Status.Failure;
        }
    }
}
