/*
 * Button handlers for a panel. CODEClickEvent shows the exchange input, openHead and closeHead
 * call into the activity cached by RegisterEvent, and BoxAnim fires the box and debris animator
 * triggers.
 */
using UnityEngine;

public class RegisterEvent1 : MonoBehaviour
{
    public GameObject head;
    public GameObject exch;
    public GameObject inputt;
    public GameObject defet;
    public GameObject exchangeAnim;
    public GameObject box;
    public GameObject debris;

	void Start ()
    {
        this.head.transform.FindChild("back").gameObject.SetActive(false);
	}

    public void CODEClickEvent()
    {
        this.exch.SetActive(true);
        this.inputt.SetActive(true);
        this.defet.SetActive(false);
    }

    public void openHead()
    {
        RegisterEvent.jo.Call("openPD");
    }

    public void closeHead()
    {
        RegisterEvent.jo.Call("closePD");
    }

    /// <summary>
    /// moveHead and backHead cancel out only when they are called in pairs. Each call moves head by
    /// half of Screen.width, so two moveHead calls in a row shift it a full screen width.
    /// </summary>
    public void moveHead()
    {
        this.head.transform.Translate(Vector3.left * Screen.width / 2);
        this.head.transform.FindChild("back").gameObject.SetActive(true);
    }

    public void backHead()
    {
        this.head.transform.Translate(Vector3.right * Screen.width / 2);
        this.head.transform.FindChild("back").gameObject.SetActive(false);
    }

    public void BoxAnim()
    {
        this.box.GetComponent<Animator>().SetTrigger("IsBox");
        this.debris.GetComponent<Animator>().SetTrigger("IsDebris");
    }
}
