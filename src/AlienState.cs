using UnityEngine;

/// <summary>
/// An alien's life and the points it is worth. Life is taken from startingLife when the alien is
/// made, so a ResetLife straight after Instantiate holds.
/// </summary>
public class AlienState : MonoBehaviour {
	public int startingLife;
	public int life;
	public long points;

	void Reset () {
		startingLife = 1;
		points = 100;
	}

	void Awake () {
		life = startingLife;
	}

	public void ResetLife (int newLife) {
		life = newLife;
	}
}
