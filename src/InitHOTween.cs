/*
 * Initialises the HOTween tweening engine when this object starts.
 */
using UnityEngine;
using Holoville.HOTween;


// from http://hotween.demigiant.com/faq/implementing-hotween-in-your-unity-project/
public class InitHOTween : MonoBehaviour {

    void Start () {
        HOTween.Init();
    }
}
