/*
 * The trigger that switches the player's materials; Cordy keeps the one it is in as
 * activeMaterialSwitchTrigger.
 */
using UnityEngine;

public class MaterialSwitchTrigger : TagTrigger
{
}
