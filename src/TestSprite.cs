using UnityEngine;
using UnityEngine.UI;

public class TestSprite : MonoBehaviour {

    private Image im_self;
    // Use this for initialization
    void Start()
    {
        // Requires an Image on this GameObject. SetNativeSize then sizes the rect to the loaded
        // sprite.
        im_self = GetComponent<Image>();
        im_self.sprite = MyTools.LoadSprite("pic/cardFrame/card_bg_1");
        im_self.SetNativeSize();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
