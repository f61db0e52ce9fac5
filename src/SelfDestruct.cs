using UnityEngine;
using System.Collections;

/// <summary>
/// Destroys its GameObject once timeToLive seconds of scaled frame time have built up in
/// timeElapsed, counting from Start. Each running coroutine adds its own frame time, so after
/// ActivateSelfDestruct the count rises twice as fast.
/// </summary>
public class SelfDestruct : ReloadableMonoBehaviour
{
    public float timeToLive;
    [System.NonSerialized]
    public float timeElapsed;

    void Start()
    {
        StartCoroutine(DoSelfDestruct());
    }

    public void ActivateSelfDestruct(Dispatcher sender)
    {
        StartCoroutine(DoSelfDestruct());
    }

    IEnumerator DoSelfDestruct()
    {
        while (true)
        {
            yield return null;
            timeElapsed += Time.deltaTime;
            if (timeElapsed >= timeToLive)
            {
                Destroy(gameObject);
                break;
            }
        }
    }
}
