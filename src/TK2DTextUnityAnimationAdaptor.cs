using UnityEngine;

// We need this because:
//    1/ Unity 4 ridiculously removed color and scale tracks for 3D objects 
//    1/ TK2D uses internal variables for color and scaled and doesn't update meshes directly
//    1/ Unity 4 "works" like this:
//
//    0. If the animation has a legacy track
//    1. Unity 4 animator sets value to legacy animator target
//    2. If there is a Unity 4 animator track, it is evaluated next and upon the next update will overwrite the value with the most recent evaluation
//
//    So here, we have TK2D set the values from the targets only if the animation has changed, and we only need a TK2D adaptor script for 3D text, not 2D


[ExecuteInEditMode]
public class TK2DTextUnityAnimationAdaptor : MonoBehaviour {
	tk2dTextMesh textMesh;
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;

	void Start () {
		textMesh = GetComponent<tk2dTextMesh>();

		if (textMesh != null) {
			color = textMesh.color;
			scale = textMesh.scale;
		}
	}
	
	/// <summary>
	/// Animations set the public color and scale fields; copying them to the tk2d text mesh and
	/// calling Commit only when a value changed avoids rebuilding the mesh every frame.
	/// </summary>
	void Update () {
		if (textMesh == null) {
			return;
		}

		bool dirty = false;

		if (color != textMesh.color) {
			textMesh.color = color;
			dirty = true;
		}

		if (scale != textMesh.scale) {
			textMesh.scale = scale;
			dirty = true;
		}

		if (dirty) {
			textMesh.Commit();
		}
	}
}
