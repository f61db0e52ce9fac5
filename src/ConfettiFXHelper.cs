/*
 * Sits on each confetti piece and tells its ConfettiFX when the piece stops, that is when it is
 * switched off.
 */
using UnityEngine;

public class ConfettiFXHelper : MonoBehaviour
{
  public event Delegates.Action onPieceStopped;

  void OnDisable()
  {
    if (onPieceStopped != null)
      onPieceStopped();
  }
}
