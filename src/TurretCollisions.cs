using UnityEngine;

/* The slave turret when attaches to the master turret and dies when touched by an
alien. */

public class TurretCollisions : MonoBehaviour {
	// FloaterController
	public FloaterController floater;
	public string[] painMessages;
	// When one turret dies, the others become a little more tired.
	public float fireRatePenaltyOnDeath;
	TurretState _turretState;
	
	void Reset ()
	{
		painMessages = new string[] {
			"Bah!",
			"",
			"Grrr",
			"",
			"<annoyed grunt>",
			"",
			"Ya bam!"
		};
	}
	
	void Start ()
	{
		_turretState = GetComponent<TurretState>();
	}
	
	/// <summary>
	/// This turret only reacts to trigger contacts with objects tagged Baddie.
	/// </summary>
	void OnTriggerEnter (Collider collider )
	{
		if (collider.tag == "Baddie") {
			HitAlien(collider.gameObject);
		}
	}
	
	public void HitAlien (GameObject alien)
	{
		AlienCollisions alienCollisions = alien.GetComponent<AlienCollisions>();
		alienCollisions.HitTurret (gameObject);
		EmitPainFloater();
		
		// Die decrements life, so a turret with life above 1 survives. Even so, the penalty and
		// warning removal below still apply.
		_turretState.Die();
		
		// reduce fire rate of others!
		GameObject[] turrets = GameObject.FindGameObjectsWithTag("Turret");
		foreach (GameObject turret in turrets) {
			BulletEmitter bulletEmitter = turret.GetComponent<BulletEmitter>();
			bulletEmitter.ResetFireRate(1f - fireRatePenaltyOnDeath);
		}
		
		// remove any remains of warning light
		GameObject warningLight = GameObject.Find(name + " Warning");
		if (warningLight) {
			BoxCollider lightCollider = warningLight.GetComponent<BoxCollider>();
			lightCollider.enabled = false;
			warningLight.SetActive(false);
		}
	}
	
	public void EmitPainFloater ()
	{
		if (painMessages != null && painMessages.Length > 0) {
			// The empty strings in the list make silent hits as likely as spoken ones.
			int index = Random.Range(0, painMessages.Length);
			EmitFloater(painMessages[index]);
		}
	}
	
	void EmitFloater (string text)
	{
		if (floater != null) {
			FloaterController instance = (FloaterController)Instantiate(floater, transform.position, Quaternion.identity);
			instance.text = text;
		}
	}
}
