/*
 * Shows confetti whose children spin each frame at rotationSpeed. With autoStop, Start calls
 * Enable, which then just scatters the existing children, numPieces times over. Without it, Enable
 * is left to a signal and instantiates random prefabs as grids of pieces under this object,
 * counting them. The object destroys itself once each piece's ConfettiFXHelper has reported it
 * stopped.
 */
using Welvavia;
using System.Collections;
using UnityEngine;

public class ConfettiFX : Dispatcher
{
  public int numPieces;
  public float rotationSpeed;
  public GameObject[] piecePrefabs;
  public float scale;
  public bool autoStop;
  public string sfxName;
  bool stopEmitting;
  int numPiecesActive;

  // Use this for initialization
  void Start()
  {
    if (autoStop)
      Enable(this);
    else
      StartCoroutine(showPiece());

    IEnumerator showPiece()
    {
      while (true)
      {
        yield return new WaitForSeconds(0.25f);
      }
    }
  }

  // Update is called once per frame
  void Update()
  {
    foreach (Transform t in transform)
    {
      t.Rotate(Vector3.forward * rotationSpeed * Time.deltaTime);
    }
  }

  void Reposition(Transform t)
  {
    var pos = Random.insideUnitCircle;


    // Pieces land inside the unit circle at z 2 with a random size from 0.5 to 1.5.
    t.localPosition = new Vector3(pos.x, pos.y, 2);
    t.localScale = Vector3.one * Random.Range(0.5f, 1.5f);
  }

  public void Enable(Dispatcher sender)
  {
    if (piecePrefabs.Length == 0)
      DebugUtils.Fatal("confetti effect has no prefabs assigned!");

    numPiecesActive = 0;

    // A numPieces of 0 is derived as 100 split over the active prefabs, e.g. 3 active gives 33;
    // with none active it stays 0 and nothing spawns.
    if (numPieces == 0)
    {
      var numPieceTypesActive = 0;

      if (piecePrefabs.Length == 0)
      {
        DebugUtils.Warning("A confetti prefab references zero prefabs!");
      }
      else
      {
        foreach (var pp in piecePrefabs)
        {
          if (pp.activeSelf)
          {
            ++numPieceTypesActive;
          }
        }

        if (numPieceTypesActive == 0)
        {
          DebugUtils.Warning("A confetti prefab has no active element!");
        }
        else
        {
          numPieces = 100 / numPieceTypesActive;
        }
      }
    }

    for (int i = 0; i < numPieces; ++i)
    {
      if (autoStop)
      {
        foreach (Transform t in transform)
        {
          Reposition(t);
        }
      }
      else
      {
        int r = Random.Range(0, piecePrefabs.Length);

        var go = (GameObject)Object.Instantiate(piecePrefabs[r], transform.position, piecePrefabs[r].transform.localRotation);

        // The prefab's x and y scale are read as counts, rounded up by the loop tests: a scale of
        // (2, 1) gives two copies a quarter unit apart in x.
        for (int j = 0; j < piecePrefabs[r].transform.localScale.x; ++j)
          for (int k = 0; k < piecePrefabs[r].transform.localScale.y; ++k)
          {
            var gn = (GameObject)Object.Instantiate(go, transform.position, piecePrefabs[r].transform.localRotation);

            Reposition(gn.transform);
            gn.transform.parent = transform;
            gn.transform.localPosition += new Vector3(j * 0.25f, k * 0.25f, 0);

            gn.AddComponent(typeof(ConfettiFXHelper));
            ++numPiecesActive;
            // Each copy is counted in, and its stop callback counts it out; the count reaching 0
            // destroys the effect.
            gn.GetComponent<ConfettiFXHelper>().onPieceStopped += () =>
            {
              --numPiecesActive;
              if (numPiecesActive == 0)
                Destroy(gameObject);
            };
          }

        // The copy above was only the pattern for the pieces.
        Destroy(go);
      }
    }
  }

  public void Stop()
  {
    Invoke("Suicide", 3.0f);
  }

  void Suicide()
  {
    Destroy(gameObject);
  }
}
