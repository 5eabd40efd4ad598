/*
 * Leaves blood splats on layer-8 surfaces around an object. A coroutine, started from Start once
 * the queue exists, casts four rays past the object's up, down, left and right edges and spawns a
 * splat at each hit. It keeps at most maxSplats and destroys the oldest first, so with maxSplats 0
 * each splat is removed in the same pass that made it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LateralBloodPath : MonoBehaviour {
	public GameObject bloodPrefab;
	public float rate;
	public int maxSplats;

	[SerializeField]
	private Queue<GameObject> bloodSplats;

	void Start() {
		bloodSplats = new Queue<GameObject> ();
		StartCoroutine ("DoPath");
	}

	IEnumerator DoPath() {
		while (true) {
			// Recomputed each pass: half the world scale plus 0.05 puts the ray origins just
			// outside each edge.
			float yDist=transform.lossyScale.y/2 + 0.05f;
			float xDist=transform.lossyScale.x/2 + 0.05f;

			RaycastHit hD;
			// Rays start 2 units along forward and travel in world back for up to 2 units, on
			// layer 8 only; a miss leaves hD.collider null.
			Physics.Raycast (transform.position+Vector3.down*yDist+transform.forward*2, Vector3.back, out hD, 2, 1<<8);

			RaycastHit hU;
			Physics.Raycast (transform.position+Vector3.up*yDist+transform.forward*2, Vector3.back, out hU, 2, 1<<8);

			RaycastHit hR;
			Physics.Raycast (transform.position+Vector3.right*xDist+transform.forward*2, Vector3.back, out hR, 2, 1<<8);

			RaycastHit hL;
			Physics.Raycast (transform.position+Vector3.left*xDist+transform.forward*2, Vector3.back, out hL, 2, 1<<8);

			if (null!=hD.collider) {
				Vector3 eulers = Vector3.zero;

				// The splat sits 0.05 from the hit, toward the object and along forward, then 1%
				// of the way to its centre; z rotations of 0, 180, 90 and -90 turn it to face each
				// side.
				GameObject newObject = Instantiate (bloodPrefab, Vector3.Lerp (hD.point + transform.forward * 0.05f + Vector3.up * 0.05f, transform.position, 0.01f), Quaternion.Euler (eulers)) as GameObject;
				Vector3 newVector = new Vector3 ();
				// A random sign on x mirrors about half the splats.
				newVector.x = UnityEngine.Random.value >= 0.5f ? 0.5f : -0.5f;
				newVector.y = 0.5f;
				newVector.z = 1;
				newObject.transform.localScale = newVector;

				bloodSplats.Enqueue (newObject);
				// Parenting lets the splat move with the surface it hit.
				newObject.transform.SetParent (hD.collider.transform);
			}
			if (null!=hU.collider) {
				Vector3 eulers = new Vector3 (0f, 0f, 180f);

				GameObject newObject = Instantiate (bloodPrefab, Vector3.Lerp (hU.point + transform.forward * 0.05f + Vector3.down * 0.05f, transform.position, 0.01f), Quaternion.Euler (eulers)) as GameObject;
				Vector3 newVector = new Vector3 ();
				newVector.x = UnityEngine.Random.value >= 0.5f ? 0.5f : -0.5f;
				newVector.y = 0.5f;
				newVector.z = 1;
				newObject.transform.localScale = newVector;

				bloodSplats.Enqueue (newObject);
				newObject.transform.SetParent (hU.collider.transform);
			}
			if (null!=hR.collider) {
				Vector3 eulers = new Vector3 (0f, 0f, 90f);

				GameObject newObject = Instantiate (bloodPrefab, Vector3.Lerp (hR.point + transform.forward * 0.05f + Vector3.left * 0.05f, transform.position, 0.01f), Quaternion.Euler (eulers)) as GameObject;
				Vector3 newVector = new Vector3 ();
				newVector.x = UnityEngine.Random.value >= 0.5f ? 0.5f : -0.5f;
				newVector.y = 0.5f;
				newVector.z = 1;
				newObject.transform.localScale = newVector;

				bloodSplats.Enqueue (newObject);
				newObject.transform.SetParent (hR.collider.transform);
			}
			if (null!=hL.collider) {
				Vector3 eulers = new Vector3 (0f, 0f, -90f);

				GameObject newObject = Instantiate (bloodPrefab, Vector3.Lerp (hL.point + transform.forward * 0.05f + Vector3.right * 0.05f, transform.position, 0.01f), Quaternion.Euler (eulers)) as GameObject;
				Vector3 newVector = new Vector3 ();
				newVector.x = UnityEngine.Random.value >= 0.5f ? 0.5f : -0.5f;
				newVector.y = 0.5f;
				newVector.z = 1;
				newObject.transform.localScale = newVector;

				bloodSplats.Enqueue (newObject);
				newObject.transform.SetParent (hL.collider.transform);
			}
			// Past maxSplats, the oldest splats are taken off and destroyed.
			while (bloodSplats.Count > maxSplats) { Destroy (bloodSplats.Dequeue ()); }
			// With rate 4 a pass runs every 0.25 s; a rate of 0 gives an infinite wait, so only
			// one pass runs.
			yield return new WaitForSeconds (1 / rate);
		}
	}
}
