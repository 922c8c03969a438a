/*
 * Runs a three-button tab strip: each button's Animator gets a trigger and its matching panel is
 * shown or hidden. Start selects tab 0, and wpn_tog_Event moves the selection from nowPanelId to
 * the index it is given.
 */
using UnityEngine;
using UnityEngine.UI;

public class BagToggleEvent : MonoBehaviour
{
    public Animator[] btn_wpn_animator;
    public GameObject[] panel_wpn;

    /// <summary>
    /// Index of the selected tab, used for both arrays.
    /// </summary>
    int nowPanelId = 0;

    void Start()
    {
        showWpnMessagePanel();
    }

    void showWpnMessagePanel()
    {
        btn_wpn_animator[0].SetTrigger("Pressed");
        btn_wpn_animator[1].SetTrigger("isNormal");
        btn_wpn_animator[2].SetTrigger("isNormal");
        panel_wpn[0].SetActive(true);
    }

    public void wpn_tog_Event(int _id)
    {
        // Clicking the tab that is already selected does nothing.
        if (nowPanelId != _id)
        {
            btn_wpn_animator[nowPanelId].SetTrigger("isNormal");
            panel_wpn[nowPanelId].SetActive(false);
            btn_wpn_animator[_id].SetTrigger("isHighlighted");
            panel_wpn[_id].SetActive(true);
            nowPanelId = _id;
        }

    }
}
