/*
 * Objects that an IPuller can pull. Each exposes its rigidbody, plane, root, pull distance and
 * mass factor, and can detach.
 */
using UnityEngine;

public interface IPullable {
    void EnablePull(bool flag, IPuller puller);
    float GetPullDistance();
    bool IsGrounded { get; }
    Rigidbody Body { get; }
    Plane Plane { get; }
    Transform Root { get; }
    Rigidbody body { get; }
    bool breakable { get; }
    float pullMassFactor { get; }
    bool isNode { get; }
    void detach();
}
