/*
 * Spins the object about world up by flospeed degrees on each repeated call.
 */
using UnityEngine;

public class mofazheng : MonoBehaviour {
	public float flospeed=1.0f;
	// Use this for initialization
	void Start () {
		InvokeRepeating ("mofa", 0.1f, 0.01f);
	}
	void mofa () {
		transform.Rotate (Vector3.up*flospeed,Space.World);
	}
}
