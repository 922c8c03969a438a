using UnityEngine;

public class MatchUI : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Cancelling goes through MainMenuManager, not straight to MainUI.QuitMatch.
	/// </summary>
	public void OnCancleMatch()
	{
        MainMenuManager.GetInstance().SetMatchQuit();
	}
}
