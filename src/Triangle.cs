using UnityEngine;

// Marks a collider as a flat piece facing the plane, such as a particle (Ball's contacts).
public class Triangle : MonoBehaviour
{
}
