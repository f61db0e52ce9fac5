/*
 * Bodies a gravity socket can pull: they are pushed by forces and can be frozen at a position.
 */
using UnityEngine;

public interface IGravitySocketPullee {
    bool IsPullable();
    MonoBehaviour GetMonoBehaviour();
    void AddForce(Vector3 force);
    void Freeze(Vector3 position, bool disablePlaneConstraints);
}
