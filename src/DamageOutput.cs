using System;
using System.Collections.Generic;
using UnityEngine;

// A part that deals damage: Damage hands its damage to a Health; the listeners run with what touches it.
public class DamageOutput : MonoBehaviour
{
    public int damage = 1;
    public List<Action<Collider>> Listener = new List<Action<Collider>>();

    public void Damage(Health target)
    {
        if (target != null)
            target.Damage(damage);
    }

    void OnTriggerEnter(Collider c)
    {
        foreach (var listener in Listener.ToArray())
            listener(c);
    }
}
