/*
 * Handles a pooled effect: it can hide itself after a delay and set how far forward the effect
 * reaches. In the gun variant, the child named "GameObject" is moved instead of the object itself.
 */
using UnityEngine;

public class psMove : MonoBehaviour {
	public bool isGun;
	private Transform obj;

	void Awake(){
		if (isGun) {
			obj=transform.FindChild("GameObject");
		} else {
			obj=transform;
		}
	}

	/// <summary>
	/// 延迟消除自己.
	/// </summary>
	/// <param name="_time">Time.</param>
	public void DelayDeleteSelf(float _time){
		Invoke ("DeleteSelf", _time);
	}
	void DeleteSelf(){
		// Deactivates rather than destroys the object.
		gameObject.SetActive (false);
	}
	/// <summary>
	/// 设置死亡范围.
	/// </summary>
	/// <param name="range">Range.</param>
	public void SetRange(float range){
		if (isGun) {
			// The gun child is reset first so repeated calls don't add up. The other branch
			// translates cumulatively from the current position.
			obj.localPosition=Vector3.zero;;
			obj.Translate (Vector3.forward * (range-2));
		} else {
			obj.Translate (Vector3.forward * (range-2));
		}
	}
}
