/*
 * A trigger pickup: the first entering collider with a GuardControl, or failing that a Repairer,
 * among its children eats the donut, which is then destroyed; other colliders leave it in place.
 */
using UnityEngine;

public class Donut : BaseClass {

	void OnTriggerEnter2D(Collider2D other) {
		Debug.Log ("[Donut] On Donut enter");

		GuardControl guardControl = other.GetComponentInChildren<GuardControl> ();
		if (guardControl) {

			guardControl.PickUpDonut();

			Debug.Log ("[Donut] Guard enter");
			Destroy (this.gameObject);
		} 
		else {

			Repairer repairer = other.GetComponentInChildren<Repairer>();
			if (repairer) {
				repairer.PickUpDonut();
				Debug.Log ("[Donut] Repairer enter");
				Destroy (this.gameObject);
			}
		}
	}
}
