/*
 * Rotates the object each frame by the per-axis speeds, scaled by frame time so they act as
 * degrees per second.
 */
using UnityEngine;

public class MyRotation : MonoBehaviour {
	public float xRotation;
	public float yRotation;
	public float zRotation;
	
		void Update() {
			transform.Rotate( new Vector3( xRotation * Time.deltaTime, yRotation * Time.deltaTime, zRotation * Time.deltaTime ) );
		}
}
