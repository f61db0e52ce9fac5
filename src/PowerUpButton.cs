/*
 * Holds a power-up button's use-count text field, sprites and anim layers as public fields.
 */
using UnityEngine;

public class PowerUpButton : MonoBehaviour {

  public TextField numUses;
  public Sprite[] sprites;
  public AnimLayer[] animLayers;
  
}
