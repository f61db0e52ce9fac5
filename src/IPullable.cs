using UnityEngine;

public interface IPullable {
    void EnablePull(bool flag, IPuller puller);
    float GetPullDistance();
    bool IsGrounded { get; }
    Rigidbody Body { get; }
    Plane Plane { get; }
    Transform Root { get; }
}
