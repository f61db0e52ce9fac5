/*
 * Wobbles an object by sampling Noise curves. Each frame a clock advances by frame time times
 * speed, and each active noise, evaluated at that clock, sets one Euler angle. With TIME_GAME the
 * object's own local rotation changes; with TIME_REAL the root's rotation changes instead.
 */
using Welvavia;
using UnityEngine;

public class AmbientFX : ReloadableMonoBehaviour
{
  public Noise          noiseX;
  public Noise          noiseY;
  public Noise          noiseZ;
  public TimeCategory   timeType;
  public float          speed;

  Renderer              mRenderer;
  Transform             mRoot;
  float                 mTime;

  // Use this for initialization
  void Start()
  {
    mRoot = transform.root;
    mTime = 10;
    mRenderer = GetComponentInChildren<Renderer>();
  }

  // Update is called once per frame
  void Update()
  {
    // TIME_REAL uses unscaled time, so with Time.timeScale at 0 its wobble keeps going while
    // TIME_GAME freezes.
    float dt = (timeType == TimeCategory.TIME_REAL) ? Time.unscaledDeltaTime : Time.deltaTime;

    mTime += dt * speed;
    Vector3 eulerAngle;

    switch (timeType)
    {
      case TimeCategory.TIME_GAME:
        eulerAngle = transform.localEulerAngles;

        // Inactive axes keep the angle just read back from the transform.
        if (noiseX.isActive)
          eulerAngle.x = noiseX.Evaluate(mTime);

        if (noiseY.isActive)
          eulerAngle.y = noiseY.Evaluate(mTime);

        if (noiseZ.isActive)
          eulerAngle.z = noiseZ.Evaluate(mTime);

        transform.localEulerAngles = eulerAngle;
        break;

      case TimeCategory.TIME_REAL:
        eulerAngle = mRoot.localEulerAngles;
        if (noiseX.isActive)
          eulerAngle.x = noiseX.Evaluate(mTime);

        if (noiseY.isActive)
          eulerAngle.y = noiseY.Evaluate(mTime);

        if (noiseZ.isActive)
          eulerAngle.z = noiseZ.Evaluate(mTime);

        mRoot.localEulerAngles = eulerAngle;
        break;
    }
  }
}
