/*
 * Moves a bullet forward and resolves what it hits during a dodge exercise tracked by
 * GuidanceControl. Hitting the object named "Self" reports a failed dodge and sets that object's
 * animator to state 3. Hitting "Safe" or a Build-tagged collider without having hit "Self" counts
 * toward TriggerSafeNum, and the third count calls end_dodge. The bullet is destroyed on any of
 * these hits.
 */
using UnityEngine;

//子弹控制
public class BulletControl : MonoBehaviour
{
    private bool isPla = false;

    Animator[] anims;

    public float speed;//设置子弹飞行速度
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Not scaled by deltaTime, so speed is the distance travelled per frame along local
        // forward.
        transform.Translate(Vector3.forward * speed);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Build"))
        {
            Destroy(this.gameObject);
        }
        if (other.name == "Self")
        {
            isPla = true;
            print("很遗憾，没躲开,再试一次");
            GuidanceControl.GetInstance().defeated_dodge();
            Destroy(this.gameObject);
            other.GetComponent<NpcControl>().SetAnimator(3);
        }
        if (other.name == "Safe" || other.gameObject.CompareTag("Build"))
        {
            if (!isPla)
            {
                // The counter is capped at 3, so end_dodge is called on the hit that reaches 3 and
                // again on any later qualifying hit.
                if (GuidanceControl.GetInstance().TriggerSafeNum != 3)
                {
                    GuidanceControl.GetInstance().TriggerSafeNum++;
                }

                if (GuidanceControl.GetInstance().TriggerSafeNum == 3)
                {
                    GuidanceControl.GetInstance().end_dodge();
                }

            }
            Destroy(this.gameObject);
        }
    }


}
