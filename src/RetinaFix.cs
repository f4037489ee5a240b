/*
 * When running full screen and the last entry in Screen.resolutions is wider than 2048 pixels,
 * switches full screen off and straight back on, once, at start.
 */
using UnityEngine;

// from http://forum.unity3d.com/threads/116003-Unity-3-3-solution-for-game-running-at-incorrect-resolution
public class RetinaFix : MonoBehaviour
{
    void Start()
    {
        if (Screen.fullScreen)
        {
            Resolution[] resolutions = Screen.resolutions;
            if (resolutions.Length > 0)
            {
                Resolution maxResolution = resolutions[resolutions.Length - 1];
                if(maxResolution.width > 2048) {
                    Screen.fullScreen = false;
                    Screen.fullScreen = true;
                }
            }
        }
    }
	
	void Update ()
	{
	
	}
}
