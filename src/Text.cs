/*
 * A shared text that a TextFieldModifier puts on its TextFields in place of their own.
 */
using UnityEngine;

public class Text : ReloadableMonoBehaviour
{
}
