/*
 * Drives a five-tab weapon panel. Each OnMenu handler records the chosen tab in chooseId and shows
 * only that tab's object from menuChoose; choosing tab 2 also rebuilds 20 weapon cells from the
 * Wpn1 prefab under WpnContent. ShowUI and OnReturn turn the panel's canvas on and off. Start must
 * run before tab 2 is chosen, since it creates the list and loads the prefab the rebuild uses.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class WeaponUI : MonoBehaviour
{
    public GameObject[] menuChoose;	//5个父柱体

    public GameObject WpnContent;	//复制的content

    private const int posX1 = 165;			//左边一列 的X 坐标
    private const int posX2 = 480;			//右边一列 的X 坐标
    private const int posY0 = -80;			//y坐标左边的起始坐标(第一个prefab的坐标)
    private const int unitHeight = 130;		//每个prefabs的高度距离
    private const int minContentHeight = 550; //最小显示高度(至少能够显示4个prefabs)

    private GameObject wpnPrrfabs;			//实例化的武器prefabs预制件

    private List<GameObject> wpnList;		//实例化 的武器prefabs

    private Canvas wpnCanvas;
    /// <summary>
    /// Starts at 0, so OnMenu1 does nothing until another tab has been chosen. Each handler acts
    /// only when the tab changes.
    /// </summary>
    private int chooseId;

    // Use this for initialization
    void Start()
    {
        wpnCanvas = GetComponent<Canvas>();
        wpnList = new List<GameObject>();
        wpnPrrfabs = Resources.Load("Prefabs/Wpn1", typeof(GameObject)) as GameObject;
    }



    /// <summary>
    /// Replaces the instances of an earlier run with 20 new ones.
    /// </summary>
    private void InitWpnData()
    {
        int wpnNum = 20;    //武器数据表格
        foreach (GameObject wpnOld in wpnList)
        {
            Destroy(wpnOld);
        }
        wpnList.Clear();

        for (int i = 0; i < wpnNum; i++)
        {
            GameObject wpnInstance = GameObject.Instantiate(wpnPrrfabs);
            wpnInstance.transform.SetParent(WpnContent.transform);
            // SetParent keeps world scale by default, so local scale is reset to one to match the
            // content's own scale.
            wpnInstance.transform.localScale = Vector3.one;
            wpnList.Add(wpnInstance);
        }
    }



    public void OnReturn()
    {
        wpnCanvas.enabled = false;
    }

    public void ShowUI()
    {
        wpnCanvas.enabled = true;
    }


    public void OnMenu1()
    {
        if (chooseId != 0)
        {
            chooseId = 0;
            changeChoose();
        }
    }

    public void OnMenu2()
    {
        if (chooseId != 1)
        {
            chooseId = 1;
            changeChoose();
            // Runs each time the player switches back to tab 2; the cells are made anew.
            InitWpnData();
        }
    }

    public void OnMenu3()
    {
        if (chooseId != 2)
        {
            chooseId = 2;
            changeChoose();
        }
    }


    public void OnMenu4()
    {
        if (chooseId != 3)
        {
            chooseId = 3;
            changeChoose();
        }
    }


    public void OnMenu5()
    {
        if (chooseId != 4)
        {
            chooseId = 4;
            changeChoose();
        }
    }

    private void changeChoose()
    {
        // Walks indexes 0 to 4, so menuChoose needs at least five entries.
        for (int i = 0; i < 5; i++)
        {
            if (i == chooseId)
            {
                menuChoose[i].SetActive(true);
            }
            else
            {
                menuChoose[i].SetActive(false);
            }
        }
    }

}
