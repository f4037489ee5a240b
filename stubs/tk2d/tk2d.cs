// Stand-in for 2D Toolkit (tk2d): text meshes, sprites and a UI button as plain values. Nothing is
// drawn. Only the members the game's scripts and the host call.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour {
	public string text = string.Empty;
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;

	/// <summary>Nothing is drawn, so there is no mesh to rebuild from the values above.</summary>
	public void Commit() {
	}
}

public class tk2dBaseSprite : MonoBehaviour {
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
}

public class tk2dSprite : tk2dBaseSprite {
}

/// <summary>A button: a click sends SendMessageOnClickMethodName to sendMessageTarget.</summary>
public class tk2dUIItem : MonoBehaviour {
	public GameObject sendMessageTarget;
	public string SendMessageOnClickMethodName;

	public void Click() {
		if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnClickMethodName)) {
			sendMessageTarget.SendMessage(SendMessageOnClickMethodName);
		}
	}
}
