/*
 * Sets the target active or inactive after time seconds. Each new request first stops the pending
 * one, so only the latest applies. With setRecursively, the change goes through
 * Util.SetActiveRecursively.
 */
using UnityEngine;
using System.Collections;

public class TimedActivator : ReloadableMonoBehaviour
{
    public float time;
    public GameObject target;
    public bool setRecursively;

    public void ActivateTarget(Dispatcher d)
	{
        StopAllCoroutines();
        StartCoroutine(DoTimedActivation(true));
    }
    
    public void DeactivateTarget(Dispatcher d)
    {
        StopAllCoroutines();
        StartCoroutine(DoTimedActivation(false));
    }

    IEnumerator DoTimedActivation(bool active)
    {
        yield return new WaitForSeconds(time);

        if (setRecursively)
			Util.SetActiveRecursively(target, active);
        else
            target.SetActive(active);
    }
}
