/*
 * Stores capture options: a target folder, a frame rate of 30 by default, and toggles for video
 * and audio.
 */
using UnityEngine;


// ------------------------------------------------------------------------
public class ScreenCapture : MonoBehaviour
{
	public string folder;
	public int frameRate = 30;
    public bool captureVideo = true;
    public bool captureAudio = false;

	
}
