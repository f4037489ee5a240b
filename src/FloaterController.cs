/*
 * Shows floating text that, over duration seconds, fades to transparent, drifts vertically by a
 * random offset of up to 1.5 units and grows to three times its scale, each through its own
 * HOTween tween. Destruction waits until both move and fade flags are set.
 */
using System;
using UnityEngine;

public class FloaterController : MonoBehaviour {
	public string text;
	public float duration;

	tk2dTextMesh _textMesh;
	
	bool _fadeComplete;
	bool _moveComplete;
	
	void Reset(){
		text = "Floater";
		duration = 10;
	}
	
	void Start () {
		_fadeComplete = false;
		_moveComplete = false;
		
		_textMesh = GetComponent<tk2dTextMesh>();
		
		_textMesh.text = text;
		
		Color c = _textMesh.color;
		c.a = 0;
		
		var tp = new Holoville.HOTween.TweenParms();
		
		tp.Prop("color", c);
		// tk2dTextMesh changes appear only after Commit, so the tween commits on every update.
		tp.OnUpdate(CommitTextChanges);
		tp.OnComplete(FadeComplete);
		
		Holoville.HOTween.HOTween.To(_textMesh, duration, tp);
		
		Vector3 position = transform.position;
		position.y += UnityEngine.Random.Range(-1.5f, 1.5f);
		
		tp = new Holoville.HOTween.TweenParms();
		tp.Prop("position", position);
		tp.OnComplete(MoveComplete);
		
		Holoville.HOTween.HOTween.To(transform, duration, tp);
		
		Vector3 scale = _textMesh.scale;
		scale.x *= 3.0f;
		scale.y *= 3.0f;

		tp = new Holoville.HOTween.TweenParms();
		tp.Prop("scale", scale);
		tp.OnUpdate(CommitTextChanges);
		// This scale tween shares FadeComplete with the colour tween; either finishing sets the
		// fade flag.
		tp.OnComplete(FadeComplete);
		
		Holoville.HOTween.HOTween.To(_textMesh, duration, tp);
	}
	
	void CommitTextChanges() {
		_textMesh.Commit();
	}
	
	void FadeComplete(){
		_fadeComplete = true;
		
		TryComplete();
	}
	
	void MoveComplete(){
		_moveComplete = true;
		
		TryComplete();
	}
	
	void TryComplete(){
		if (_moveComplete && _fadeComplete) {
			Destroy(gameObject);
		}
	}
	
}
