/*
 * Animates a loading marker: it flips between sprite frames on a timer and slides along with the
 * loading bar's fill.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingMove : MonoBehaviour
{
    private Image im_self;
    public Image loadingBar;
    public Sprite[] sprRes;
    private int nowFrameNum;
    private int frameNum = 2;

    private void Start()
    {
        im_self = GetComponent<Image>();
        // The first frame comes after 0.1 s, then a new frame every 0.3 s.
        InvokeRepeating("UpdateFrame", 0.1f, 0.3f);
    }
    void UpdateFrame()
    {
        im_self.sprite = sprRes[nowFrameNum];
        im_self.SetNativeSize();
        nowFrameNum += 1;
        // frameNum is 2, so only the first two sprites in sprRes are shown.
        if (nowFrameNum >= frameNum)
        {
            nowFrameNum = 0;
        }
    }

    void Update()
    {
        // x runs from -300 at fill 0 to 272 at fill 1.
        transform.localPosition = new Vector3(-300 + loadingBar.fillAmount * 572, -20, 0);
    }
}
