/*
 * Declares the ScreenEvent class, with an explicit parameterless constructor and no other members.
 */
using UnityEngine;


public class ScreenEvent
{
    public ScreenEvent ()
    {
    }
}
