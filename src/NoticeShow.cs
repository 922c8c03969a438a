/*
 * Fades im_notice in over one second, holds it until time passes 1.5 s, then fades it out by
 * running time back down, and loads "LoginScene" once time drops below zero. state goes from 0 to
 * 1 to 2, and in state 2 time stops changing, so End runs only once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/**
* @desc   需求展示
*/
public class NoticeShow : MonoBehaviour {



    #region UI控件

    public Image im_notice;

    #endregion

    #region 变量
    private Color color;
    private float time;
    private byte state;//0表示渐现  1表示渐隐
    #endregion

    #region function

    // Use this for initialization
    void Start () {
        color = im_notice.color;
        color.a = 0;
    }

    void Hide()
    {
        color = im_notice.color;
        // Lerp clamps its factor to 1, so this alpha is 0.
        color.a = Mathf.Lerp(1.0f, 0.0f, 2);
        im_notice.color = color;
    }

    // Update is called once per frame
    void Update () {
        if(state == 0)
        {
            time += Time.deltaTime;
            if(time > 1.5f)
            {
                state = 1;
            }
        }
        else if (state == 1)
        {
            time -= Time.deltaTime;
            
            if(time < 0)
            {
                state = 2;
                End();
            }
        }
        // Alpha follows time capped at 1, so the image is fully opaque from 1 s until the fade-out
        // brings time below 1 again.
        color.a = Mathf.Min(1, time);
        im_notice.color = color;
    }

    void End()
    {
        SceneManager.LoadScene("LoginScene");
    }

    #endregion
}
