/*
 * Aims an object at the viewing camera just before it renders, picking the camera by the current
 * camera's name and mapping some names to the love controller's or Cordy's camera. The camera's
 * yaw is snapped to a multiple of 90 degrees, and the target is the negated difference between
 * those angles and this object's world angles. lockAxis can zero one component, and the local
 * rotation then turns toward the result at up to 100 degrees per second. BillboardFXHelper
 * forwards child render callbacks here.
 */
using Welvavia;
using UnityEngine;

public class BillboardFX : ReloadableMonoBehaviour
{
  public enum LockAxis
  {
    None  = 0,
    X     = 1,
    Y     = 2,
    Z     = 3,
  };

  public enum Axis
  {
    X         = 0,
    Y         = 1,
    Z         = 2,
    negativeX = 3,
    negativeY = 4,
    negativeZ = 5
  };

  private Transform root;
  public Axis cameraFacingAxis;
  public LockAxis lockAxis;
  public bool autoScaledown;

  void Awake()
  {
    if (transform.childCount > 1)
    {
      DebugUtils.Fatal("parent should not have multiple children");
    }
    root = transform.root;
  }

  public void OnWillRenderObject()
  {
    var root = transform.root;
    var r = renderer;

    // Nothing happens without a root and a renderer on this object.
    if (!root || !r)
    {
      return;
    }

    Transform cam = null;

    switch (Camera.current.name)
    {
      case "BackCamera":
        cam = Game.Inst.love.GetComponent<LoveController>().cam.transform;
        break;

      case "CordyCameraMini":
      case "CordyCamera":
      case "PlaneScratch":
      case "Minimize Capture Camera":
        cam = Cordy.Inst.cam.transform;
        break;

      default:
      cam = Camera.current.transform;
      break;
    }

    if (cam == null)
      return;

    Vector3 eulerAngles;

    var snappedCameraEulerAngle = cam.transform.eulerAngles;
    // Example: a camera yaw of 130 gives round(1.44) * 90 = 90, and 140 gives 180, so the
    // billboard follows the camera only in quarter turns.
    snappedCameraEulerAngle.y = Mathf.Round(snappedCameraEulerAngle.y / 90) * 90;

    eulerAngles = -(snappedCameraEulerAngle - transform.eulerAngles);

    switch (lockAxis)
    {
      case LockAxis.X:
        eulerAngles.x = 0;
        break;

      case LockAxis.Y:
        eulerAngles.y = 0;
        break;

      case LockAxis.Z:
        eulerAngles.z = 0;
        break;
    }

    switch (cameraFacingAxis)
    {
      case Axis.X:
        // Objects whose name contains lightning and whose local pitch is within 10 degrees of 90
        // get an extra 90 degrees of yaw; negativeX does the same near 270.
        if (name.Contains("lightning") && Mathf.Abs(this.transform.localEulerAngles.x -90) < 10)
          eulerAngles.y += 90;
        transform.localRotation = Quaternion.RotateTowards(transform.localRotation, Quaternion.Euler(eulerAngles), 100 * Time.deltaTime);
        break;

      case Axis.Y:
        transform.localRotation = Quaternion.RotateTowards(transform.localRotation, Quaternion.Euler(eulerAngles), 100 * Time.deltaTime);
        break;

      case Axis.Z:
        transform.localRotation = Quaternion.RotateTowards(transform.localRotation, Quaternion.Euler(eulerAngles), 100 * Time.deltaTime);
        break;

      case Axis.negativeX:
        if (name.Contains("lightning") && Mathf.Abs(this.transform.localEulerAngles.x - 270) < 10)
          eulerAngles.y += 90;
        transform.localRotation = Quaternion.RotateTowards(transform.localRotation, Quaternion.Euler(eulerAngles), 100 * Time.deltaTime);
        break;

      case Axis.negativeY:
        transform.localRotation = Quaternion.RotateTowards(transform.localRotation, Quaternion.Euler(eulerAngles), 100 * Time.deltaTime);
        break;

      case Axis.negativeZ:
        transform.localRotation = Quaternion.RotateTowards(transform.localRotation, Quaternion.Euler(eulerAngles), 100 * Time.deltaTime);
        break;
    }
  }
}
