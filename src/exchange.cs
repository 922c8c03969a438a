/*
 * This panel sends the typed text as an exchange-code message and can hide itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class exchange : MonoBehaviour
{
    public GameObject inputUI;
    public GameObject defeatedUI;

    public Text inputText;

    void Start()
    {

    }

    void Update()
    {

    }

    public void OnClickCloseThis()
    {
        this.gameObject.SetActive(false);
        // The field is cleared after hiding, so the panel reopens empty.
        this.transform.FindChild("input/InputField").GetComponent<InputField>().text = string.Empty;
    }

    public void OnClickEnterThis()
    {
        // The message id is TypeMsgCGExchangeCDKey, which is 1083, and the text is packed between
        // BeginPack and EndPack before Send.
        Msg msg = SendMsgMng.Get().GetMsg((int)MsgType.TypeMsgCGExchangeCDKey);
        msg.BeginPack();
        msg.PackString(inputText.text);
        msg.EndPack();
        msg.Send();
        this.transform.FindChild("input/InputField").GetComponent<InputField>().text = string.Empty;
    }

    //兑换
    public void ExchangeResult()
    { 

    }
}
