/*
 * Blinks the attached image every half second until setState fixes its visibility and stops the
 * blink coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TipEffect : MonoBehaviour {
	Image tipImg;
	
	[HideInInspector]
	public bool state = true;
	IEnumerator blink;

	void Start () {
		tipImg = GetComponent<Image> ();
		// The enumerator is kept so StopCoroutine can stop this same instance.
		blink = hideGo ();
		StartCoroutine (blink);
    }

	IEnumerator hideGo(){
		while (state) {
			tipImg.enabled = !tipImg.enabled;
			yield return new WaitForSeconds (0.5f);
		}
    }
	public void setState(bool _state){
		state = _state;
		tipImg.enabled = state;
		StopCoroutine (blink);
    }
}
