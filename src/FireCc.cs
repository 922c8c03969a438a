/*
 * Maps press and release of the fire button to NpcControl.SetAttackState(true/false) on the player
 * given to setPlayer, and dims the image while attacking. isAttackActice keeps the true and false
 * calls paired. When no player has been set, the null checks skip the player call but the button
 * look still changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class FireCc : MonoBehaviour {

    private NpcControl playerCc;
    private Image im_fire;
    private bool isAttackActice = false;

    void Awake()
    {
        EventTriggerListener.Get(this.gameObject).onDown = OnTouchStart;
        EventTriggerListener.Get(this.gameObject).onUp = OnTouchCancle;
        EventTriggerListener.Get(this.gameObject).onDragOut = OnDragOut;

        im_fire = GetComponent<Image>();
    }

    void OnDragOut(GameObject go)
    {
        if (isAttackActice)
        {
            isAttackActice = false;
            im_fire.color = new Color(1, 1, 1, 1);
            if(playerCc != null)
                playerCc.SetAttackState(false);
        }
    }
    void OnTouchStart(GameObject go, Vector2 pos)
    {
        // A disabled component ignores new presses, but a release or drag-out still clears an
        // attack that is already active.
        if (!this.enabled)
            return;

        if (!isAttackActice)
        {
            isAttackActice = true;
            im_fire.color = new Color(1, 1, 1, 0.5f);
            if(playerCc != null)
                playerCc.SetAttackState(true);
        }
    }
    void OnTouchCancle(GameObject go)
    {
        if (isAttackActice)
        {
            isAttackActice = false;
            im_fire.color = new Color(1, 1, 1, 1);
            if (playerCc != null)
                playerCc.SetAttackState(false);
        }
    }
    public void setPlayer(GameObject go)
    {
        playerCc = go.GetComponent<NpcControl>();
    }
    /// <summary>
    /// Resets the flag and the look only; it does not call SetAttackState on the player.
    /// </summary>
    public void TouchCancle()
    {
        isAttackActice = false;
        im_fire.color = new Color(1, 1, 1, 1);
    }
}
