/*
 * Moves a projectile each frame at initialSpeed and deactivates it once its lifetime reaches
 * duration. Unless passThroughWalls is set, a half-unit probe ahead on the wall, projectile and
 * ball layers destroys it on any hit. Its 3D trigger looks past the root's collider and the
 * owner's, and destroys it on anything else.
 */
using UnityEngine;

public class Bullet : ReloadableMonoBehaviour
{

  private const float minDistBeforeCollision = 0.5f; // default 0.5

  public float initialSpeed;
  public float duration;
  public bool  passThroughWalls;

  [System.NonSerialized]
  public Transform
  root;
  float     time;

  [System.NonSerialized]
  public GameObject lastOwner;

  // Set by the shooter: the way across (sign) and the climb of the flight; unset, the bullet flies along its right.
  [System.NonSerialized]
  public Vector2 dir;

  // Use this for initialization
  void Awake()
  {
    root = transform.root;
    time = 0;
    lastOwner = null;
  }

  // Update is called once per frame
  void Update()
  {
    float dt = Time.deltaTime;

    // Without dir, only the x of transform.right is used, so a tilted bullet still flies level.
    // dir moves it unnormalized, so (1, 0.5) covers about 1.12 times initialSpeed per second.
    transform.position += dt * initialSpeed * (dir == Vector2.zero ? new Vector3(transform.right.x, 0, 0) : (Vector3)dir);
    time += dt;

    if (!passThroughWalls)
    {
      var linecast = Physics2D.Linecast(transform.position,
                                        transform.position + (dir == Vector2.zero ? transform.right : (Vector3)dir.normalized) * minDistBeforeCollision,
                                        (1 << Layers.Wall) | (1 << Layers.Projectile) | (1 << Layers.Ball));
      if (linecast.collider)
      {
        // Before the bullet goes, 2D physics is told to ignore the hit collider against the
        // owner's from then on.
        if (lastOwner)
        {
          Physics2D.IgnoreCollision(linecast.collider, lastOwner.collider2D);
        }
        GameObject.Destroy(gameObject);
      }
    }

    if (passThroughWalls)
    {
      if (time >= duration)
        gameObject.SetActive(false);
    }
    else
    {
      if (time >= duration)
      {
        gameObject.SetActive(false);
      }
    }
  }
  void OnTriggerEnter(Collider c)
  {
    if (c.collider == transform.root.GetComponentInChildren<Collider>() ||
        (lastOwner && c.collider == lastOwner.collider))
    {
      Physics.IgnoreCollision(c, collider);
    }
    else
    {
      GameObject.Destroy(gameObject);
    }
  }

  public void IgnoreCollisionWith(GameObject owner)
  {
    foreach (var c in owner.GetComponentsInChildren<Collider>())
    {
      Physics.IgnoreCollision(c, collider);
    }
  }

}
