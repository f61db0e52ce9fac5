/*
 * Declares the CordyDie component, a MonoBehaviour with an explicit parameterless constructor and
 * no other members.
 */
using UnityEngine;

public class CordyDie : MonoBehaviour
{
    public CordyDie()
    {
    }
}
