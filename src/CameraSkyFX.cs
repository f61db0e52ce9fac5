/*
 * The sky behind a camera; VignetteFX turns it off while its screenshot covers the screen.
 */
using UnityEngine;

public class CameraSkyFX : ReloadableMonoBehaviour
{
}
