/*
 * On touching an object tagged "terrain", hands control to the ActivityEnemy fetched in Start,
 * hides the parachute and stops this body's physics.
 */
using UnityEngine;

public class ParachutePayloadLogic : MonoBehaviour {
	public ActivityEnemy refScript;

	public GameObject parachuteGO;

	void Start() {
		refScript = gameObject.GetComponent<ActivityEnemy>();
	}

	public void OnCollisionEnter(Collision collision) {
		print("OnCollision Enetre parachute: ");

		if (collision.gameObject.tag == "terrain" ) {
			refScript.ParachuteEnemyStart();
			parachuteGO.gameObject.SetActive(false);
			GetComponent<Rigidbody>().isKinematic = true;
			// Turning off collision detection stops further collision callbacks.
			GetComponent<Rigidbody>().detectCollisions = false;
		}
	}
}
