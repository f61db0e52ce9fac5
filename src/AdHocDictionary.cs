/*
 * Keeps keys and values in two parallel serialized lists, so entry i pairs keys[i] with values[i].
 * Add appends to both lists, and Remove drops both entries at the first index where the key
 * matches.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class AdHocDictionary <TKey, TValue>
{
    [SerializeField] List <TKey> keys = null;
    [SerializeField] List <TValue> values = null;
    
    public object this [TKey key]
    {
        set
        {
        }
    }
    
    /// <summary>
    /// Keeps the caller's lists themselves rather than copies, so later changes show on both sides.
    /// </summary>
    public AdHocDictionary(List <TKey> keys, List <TValue> values)
    {
        this.keys = keys;
        this.values = values;
    }

    public AdHocDictionary()
    {
        this.keys = new List<TKey>();
        this.values = new List<TValue>();
    }
    
    /// <summary>
    /// The copy gets new lists, so Add or Remove on one dictionary leaves the other's lists
    /// untouched.
    /// </summary>
    public AdHocDictionary(AdHocDictionary <TKey, TValue> copy) : this(new List <TKey>(copy.keys), new List <TValue>(copy.values)) {}

    public void Clear()
    {
        this.keys = new List <TKey>();
        this.values = new List <TValue>();
    }
    
    /// <summary>
    /// There is no duplicate check, so a key added twice is stored twice and Remove drops only the
    /// first entry.
    /// </summary>
    public void Add(TKey key, TValue value)
    {
        this.keys.Add(key);
        this.values.Add(value);
    }
    
    public void Remove(TKey key)
    {
        var index = this.keys.IndexOf(key);
        if (index < 0)
        {
            return;
        }
        this.keys.RemoveAt(index);
        this.values.RemoveAt(index);
    }
}
