/*
 * Sends the name of one entry as a message, chosen at random with odds in proportion to its
 * weight; mTotalWeight is summed once in Awake.
 */
using UnityEngine;

public class RandomEvent : DynamicDispatcher
{
    [System.Serializable]
    public class Entry
    {
        public string name;
        public float weight;
    }
    public Entry[] entries;

    float mTotalWeight;

    protected override void Awake()
    {
        foreach (Entry e in entries)
        {
            mTotalWeight += e.weight;
        }

        base.Awake();
    }
    public void ChooseRandomly(Dispatcher sender)
    {
        float val = Random.Range(0f, mTotalWeight);

        foreach (Entry e in entries)
        {
            // Example: weights 1 and 3 give a total of 4; a draw below 1 picks the first and a
            // draw from 1 up to 4 picks the second. Entries with zero weight are never picked.
            if (val < e.weight)
            {
                SendMessage(e.name, this);
                break;
            }

            val -= e.weight;
        }
    }
}
