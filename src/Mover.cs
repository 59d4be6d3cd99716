/*
 * Moves the object with WASD at five units per second, scaled by frame time; opposite keys cancel
 * out.
 */
using UnityEngine;

public class Mover : MonoBehaviour {

	// Update is called once per frame
	void Update () {

		if (Input.GetKey(KeyCode.W)) {
			transform.position += Vector3.up * 5 * Time.deltaTime;
		}

		if (Input.GetKey(KeyCode.S)) {
			transform.position -= Vector3.up * 5 * Time.deltaTime;
		}
		
		if (Input.GetKey(KeyCode.D)) {
			transform.position += Vector3.right * 5 * Time.deltaTime;
		}
		
		if (Input.GetKey(KeyCode.A)) {
			transform.position -= Vector3.right * 5 * Time.deltaTime;
		}
	}
}
