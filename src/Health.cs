using System;
using System.Collections.Generic;
using UnityEngine;

// Hit points of an enemy or boss; when damage uses them up, the depleted callbacks run once.
public class Health : MonoBehaviour
{
    public class Callbacks
    {
        List<Action> mCallbacks = new List<Action>();

        public void AddCallback(Action callback) { mCallbacks.Add(callback); }

        public void Invoke()
        {
            foreach (var callback in mCallbacks.ToArray())
                callback();
        }
    }

    public int hitPoints = 1;
    public Callbacks depletedCallbacks = new Callbacks();

    public void Damage(int amount)
    {
        if (hitPoints <= 0)
            return;
        hitPoints -= amount;
        if (hitPoints <= 0)
            depletedCallbacks.Invoke();
    }
}
