/*
 * When a Baddie-tagged collider or an object named MineBullet enters this trigger, spawns a ring
 * sprite here and runs two half-second HOTween tweens on it: one fades its alpha to zero and one
 * enlarges it. Each completion callback gets the ring as its parameter and sets its own flag. The
 * ring is destroyed once both flags are set.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class EarlyWarning : MonoBehaviour {
	public GameObject ring;
	
	/// <summary>
	/// These flags belong to the component rather than to one ring, and nothing clears them.
	/// </summary>
	bool _fadeComplete;
	bool _scaleComplete;
	
	float _duration;
	
	void Start () {
		_duration = 0.5f;
	}
	
	void OnTriggerEnter (Collider collider)
	{
		if (collider.tag == "Baddie" || collider.name == "MineBullet") {
			EmitWarningRing(collider.gameObject);
		}
	}
	
	void EmitWarningRing (GameObject alien)
	{
		GameObject spawned = (GameObject)Instantiate (ring, gameObject.transform.position, Quaternion.identity);
		tk2dSprite sprite = spawned.GetComponent<tk2dSprite>();
		
		Color toColor = sprite.color;
		toColor.a = 0f;
		TweenParms twP = new TweenParms();
		twP.Prop("color", toColor);
		twP.OnComplete(FadeComplete, spawned);
		HOTween.To(sprite, _duration, twP);
		
		// Random.Range with ints gives 0 to 9, so enlarge runs from 22.5 (roll 0: 20 + 2.5) down
		// to 18 (roll 9: 20 + 2.5 - 4.5).
		float enlarge = 20f + (2.5f - (Random.Range(0,10)/2.0f));
		Vector3 scaleTo = sprite.scale;
		scaleTo.x *= enlarge;
		scaleTo.y *= enlarge;
		twP = new TweenParms();
		twP.Prop("scale", scaleTo);
		twP.OnComplete(ScaleComplete, spawned);
		HOTween.To(sprite, _duration, twP);
	}
	
	void FadeComplete(TweenEvent data)
	{
		_fadeComplete = true;
		TryComplete((GameObject)((object[])data.parms)[0]);
	}
	
	void ScaleComplete(TweenEvent data)
	{
		_scaleComplete = true;
		TryComplete((GameObject)((object[])data.parms)[0]);
	}
	
	void TryComplete(GameObject target)
	{
		if (_scaleComplete && _fadeComplete) {
			Destroy (target);
		}
	}
}
