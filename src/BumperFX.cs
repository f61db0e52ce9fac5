/*
 * Plays a springy squash on each bump: every transform in scalees gets a coroutine that offsets
 * its scale randomly and lets a damped spring pull it back, while the child Animations play. A
 * bump arriving mid-wobble is held in mReBump and replayed when the wobble ends. Awake plays one
 * bump at start.
 */
using System.Collections;
using UnityEngine;

public class BumperFX : ReloadableMonoBehaviour
{
  public Transform[] scalees;

  public float springStiffness;
  public float springStiffnessSlop;
  public float dampening;

  int mBumping;
  int mReBump;

  private Animation[] anims;

  void Awake()
  {
    Bump(null);
  }

  void OnDisable()
  {
    StopAllCoroutines();
  }

  public void Bump(Dispatcher sender)
  {
    if (mBumping > 0)
    {
      mReBump = 1;
      return;
    }

    StartAnim();

    mBumping = 0;
    foreach (var item in scalees)
    {
      StartCoroutine(Wobble());

      IEnumerator Wobble()
      {
        var minSlop   = 0.08f;
        var maxSlop   = 0.15f;
        var minSlop2  = 0.05f;
        var maxSlop2  = 0.4f;

        var child         = item;
        var scale         = Vector3.zero;
        var origScale     = child.localScale;
        var displace      = 1.0f;
        var velocity      = 0.0f;
        var force         = 0.0f;

        // Random.Range(0, 2) * 2 - 1 gives -1 or +1; which axis gets the larger slop depends on
        // whether the child faces along the root's up.
        if (Vector3.Dot(child.forward, child.root.up) > 0)
        {
          scale.x = Random.Range(minSlop, maxSlop) * (Random.Range(0, 2) * 2 - 1);
          scale.y = Random.Range(minSlop2, maxSlop2) * (Random.Range(0, 2) * 2 - 1);
        }
        else
        {
          scale.x = Random.Range(minSlop2, maxSlop2) * (Random.Range(0, 2) * 2 - 1);
          scale.y = Random.Range(minSlop, maxSlop) * (Random.Range(0, 2) * 2 - 1);
        }

        scale += origScale;
        var done = false;
        while (!done)
        {
          // Each frame velocity is negated and scaled by dampening, then a spring force clamped to
          // the slop is added. With stiffness and dampening 0.5, from displace 1 and velocity 0,
          // the first step gives velocity -0.5 and displace 0.5.
          force     = -springStiffness * displace;
          velocity  = -dampening * velocity;
          force     = Mathf.Clamp(force, -springStiffnessSlop, springStiffnessSlop);

          velocity  += force;
          displace  += velocity;

          mBumping = 1;

          child.localScale = origScale + displace * (scale - origScale);

          yield return null;

          if (Mathf.Abs(displace) < 0.001f)
          {
            child.localScale = origScale;
            done = true;
            break;
          }
        }

        // Every running wobble sets mBumping to 1 each frame, so the first to finish drops it to
        // 0, stops the animations and replays a pending bump.
        if (--mBumping <= 0)
        {
          ResetAnim();
          if (mReBump > 0)
          {
            mReBump = 0;
            Bump(null);
          }
        }
      }
    }
  }

  void StartAnim()
  {
    if (anims == null)
    {
      anims = new Animation[transform.childCount];

      for (int i = 0; i < transform.childCount; ++i)
      {
        GameObject g = transform.GetChild(i).gameObject;
        Animation a = g.GetComponent<Animation>();
        if (!a)
          a = g.AddComponent<Animation>();

        anims[i] = a;
      }
    }
    foreach (Animation a in anims)
    {
      a.Play();
    }
  }

  void ResetAnim()
  {
    if (anims != null)
      foreach (Animation a in anims)
      {
        a.Stop();
        a.Rewind();
      }
  }
}
