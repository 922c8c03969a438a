/*
 * Three-tab task view: tab buttons are animated and panels switched. After each click, shade
 * objects cover the tabs for a short delay until TaskUI fills the selected list.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskToggleEvent : MonoBehaviour
{
    public Animator[] btn_wpn_animator;
    public GameObject[] panel_wpn;
    public GameObject[] shade;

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
        // Unlike a bare activation of panel 0, the other two panels are explicitly hidden at
        // start.
        panel_wpn[1].SetActive(false);
        panel_wpn[2].SetActive(false);
    }

    public void wpn_tog_Event(int _id)
    {
        if (nowPanelId != _id)
        {
            btn_wpn_animator[nowPanelId].SetTrigger("isNormal");
            panel_wpn[nowPanelId].SetActive(false);
            btn_wpn_animator[_id].SetTrigger("Pressed");
            panel_wpn[_id].SetActive(true);
            nowPanelId = _id;
        }
        // Runs even when the tab is already selected, so clicking it reloads the list. The shades
        // stay up during the 0.25-second delay.
        Invoke("showTask", 0.25f);
        shade[0].SetActive(true);
        shade[2].SetActive(true);
        shade[1].SetActive(true);

    }

    void showTask()
    {
        // Panel 0 shows daily tasks, 1 shows acv tasks, and any other index shows grow tasks.
        if(nowPanelId == 0)
        {
            gameObject.GetComponent<TaskUI>().OnShowDayTask();
        }else if(nowPanelId == 1)
        {
            gameObject.GetComponent<TaskUI>().OnShowAcvTask();
        }else
        {
            gameObject.GetComponent<TaskUI>().OnShowGrowTask();
        }
        shade[2].SetActive(false);
        shade[1].SetActive(false);
        shade[0].SetActive(false);
    }
}
