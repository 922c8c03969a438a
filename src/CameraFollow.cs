/*
 * Keeps this camera at a fixed offset from a target, updated after all Update calls each frame,
 * and snaps to the target at once when ReSetCamera assigns one.
 */
using UnityEngine;


public class CameraFollow : MonoBehaviour {
	private Transform target;
	private Vector3 offset;
	
	// Use this for initialization
	void Start () {
		offset = new Vector3 (10.6f, 16.2f, -8.8f);
	}
	
	// Update is called once per frame
	void LateUpdate () {
		if (target != null) {
			transform.position = target.position + offset;
		}
	}

	public void ReSetCamera(GameObject go)
	{
		target = go.transform;
		if(target != null){
			transform.position = target.position + offset;
		}else{
			Debug.Log ("camera target is null ");
		}
	}
}
