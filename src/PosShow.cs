/*
 * Shows a target's position as whole-number x and z in a UI Text after each frame's updates;
 * ReSetTarget picks the target and writes the label at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class PosShow : MonoBehaviour {
    private Text posText;
    private Transform target;

	// Use this for initialization
	void Start () {
        posText = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void LateUpdate () {
        // With no target the label reads Pos:(0,0); the int casts truncate, so an x of 12.7 shows
        // as 12.
        if (target !=null)
        {
            posText.text = "Pos:x:"+((int)target.position.x)+",y:"+((int)target.position.z);
        }
        else
        {
            posText.text = "Pos:(0,0)";
        }
	}
    public void ReSetTarget(GameObject go)
    {
        target = go.transform;
        if (target != null)
        {
            posText.text = "Pos:x:" + ((int)target.position.x) + ",y:" + ((int)target.position.z);
        }
        else
        {
            Debug.Log("text target is null ");
        }
    }
}
