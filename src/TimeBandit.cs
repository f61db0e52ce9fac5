using UnityEngine;
using System.Collections;

public class TimeBandit : ReloadableMonoBehaviour
{
    public float timeScale;
    public float duration;
    public float timeout;
    
    public void ApplyTimeScale(Dispatcher sender)
    {
        StartCoroutine(DoStealTime());
    }
    
    public void ReleaseTimeScale(Dispatcher sender)
    {
        if (Time.timeScale >= 0.9999f)
        {
#if !PLATFORM_UNITY
            StopCoroutine(DoStealTime());
#endif
            Time.timeScale = 1f;
        }

        else
        {
            StopAllCoroutines();
            Time.timeScale = timeScale;

            StartCoroutine(DoResetTime(this));
        }
    }
    
    void OnDestroy()
    {
        if (Time.timeScale < 0.9999f)
        {
            Time.timeScale = 1f;
        }
    }
    
    IEnumerator DoStealTime()
    {
        Time.timeScale = timeScale;

        yield return new WaitForSeconds(duration);
        Time.timeScale = 1f;

        yield return new WaitForSeconds(timeout);
        ReleaseTimeScale(null);
    }
    
    IEnumerator DoResetTime(TimeBandit bandit)
    {
        // Save existing information
        float origTime = Time.realtimeSinceStartup;
        float oldTimeScale = Time.timeScale;
        float timeToUse;
        float t;
        
        while (Time.timeScale < 0.9999f)
        {
            t = Time.realtimeSinceStartup - origTime;
            timeToUse = Mathf.Clamp(t, 0f, timeout);
            
            Time.timeScale = Mathf.Lerp(oldTimeScale, 1f, timeout > 0f ? timeToUse / timeout : 1f);
            
            yield return null;
        }

        Time.timeScale = 1f;
        bandit.timeout = 0f;
    }
}
