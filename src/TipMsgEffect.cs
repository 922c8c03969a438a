/*
 * Floats the object upward and destroys it after aliveTime; the defaults move it 300 units.
 */
using UnityEngine;

public class TipMsgEffect : MonoBehaviour {

    public float aliveTime = 1.5f;
    public float moveDistance = 200.0f; 

	// Use this for initialization
	void Start () {
        Destroy(gameObject, aliveTime);
	}
	
	void FixedUpdate () {
        transform.Translate(Vector3.up * moveDistance * Time.deltaTime);

	}
}
