using UnityEngine;

/// <summary>
/// Plays the first clip at once and queues each remaining clip behind it, in the order the
/// Animation component lists them.
/// </summary>
public class QueueAnimations : MonoBehaviour {
	void Start () {
		// if the animation's there
		if (animation) {
			// figure out the number of clips
			string[] clipNames = new string[animation.GetClipCount()];

			int i = 0;

			foreach (AnimationState state in animation) {
				clipNames[i] = state.name;
				i++;
			}

			i = 0;

			foreach (string clip in clipNames) {
				if (i == 0) {
					animation.Play(clip);
				} else {
					animation.PlayQueued(clip);
				}
				i ++;
			}
		}
	}
}
