/*
 * Server picker: each button handler writes one server's address and port into StaticData, then
 * loads LoginScene; Escape quits.
 */
using UnityEngine;
using UnityEngine.UI;

public class ServerChoose : MonoBehaviour
{

	// Update is called once per frame
	void Update ()
	{	
		if ( Input.GetKeyDown(KeyCode.Escape) )
		{
			Application.Quit();
		}
	}

	public void OnChoose222()
	{
		StaticData.ServerIP = "203.0.113.10";
		StaticData.ServerPort = 7676;
		// The scene loads only after both static fields are set.
		UnityEngine.SceneManagement.SceneManager.LoadScene("LoginScene");

	}

	public void OnChoose123()
	{
		StaticData.ServerIP = "203.0.113.20";
		StaticData.ServerPort = 7779;
		UnityEngine.SceneManagement.SceneManager.LoadScene("LoginScene");

	}
}
