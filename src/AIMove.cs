/*
 * Drives an NPC on a NavMesh. It wanders between five randomly jittered waypoint regions, and when
 * another unit from the shared GuidanceControl list comes within its warning range, it chases or
 * attacks that unit. Start caches components, starts the AttackTest coroutine and picks the first
 * end point; endMove then runs AIControl every 0.5 s, which asks isEnemyAlive for the nearest unit
 * and either heads for EndPos or hands off to AIAttack. Update replaces EndPos once it is reached.
 * The isAttacking flag is set by AIAttack and AttackingEvent, cleared by moveToDis, and read by
 * AttackTest to play the attack on NpcControl.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;
using System.Collections.Generic;


//AI智能
public class AIMove : MonoBehaviour
{
    List<GameObject> players = new List<GameObject>();

    /// <summary>
    /// Set to 1.5 times the attack length in startSet; units nearer than this are chased or
    /// attacked.
    /// </summary>
    float waringArea;
    float attackArea;
    /// <summary>
    /// Smallest distance found by isEnemyAlive; reset to 10 on every scan, so units 10 or more away
    /// are never picked.
    /// </summary>
    float distan = 10;

    Transform player_pos;//距离该对象距离最近的玩家位置
    private NavMeshAgent NMA;
    Animator[] anims;

    bool isAttacking = false;
    Vector3 EndPos;//终点坐标
    Vector3 enemyPos;

    NpcValue nv;
    NpcControl nc;
    void startSet()
    {
        nv = GetComponent<NpcValue>();
        nc = GetComponent<NpcControl>();
        // Both ranges follow nv.m_AttackLength, so an attack length of 4 gives an attack range of
        // 4 and a warning range of 6.
        waringArea = 1.5f * nv.m_AttackLength;
        attackArea = nv.m_AttackLength;
        isAttacking = gameObject.GetComponent<NpcControl>().isAttacking;

        players = GuidanceControl.GetInstance().ai_all;
        StaticData.isMainCount = true;
    }

    void Start()
    {
        NMA = GetComponent<NavMeshAgent>();
        startSet();
        StartCoroutine(AttackTest());

        // EndPos is set before endMove first runs at 0.1 s, so the first move goes to a waypoint
        // region.
        EndPos = WhichArea(transform);
        InvokeRepeating("endMove", 0.1f, 0.5f);
    }

    void endMove()
    {
        AIControl(EndPos);
    }

    void Update()
    {
        // A new end point is picked once the unit is within 2 of the current one in both x and z.
        if (System.Math.Abs(transform.position.x - EndPos.x) < 2 && System.Math.Abs(transform.position.z - EndPos.z) < 2)
        {
            EndPos = WhichArea(transform);
        }
    }

    /// <summary>
    /// AI运动
    /// </summary>
    void moveToDis(Vector3 dis1)
    {
        // Skips the move while the NavMeshAgent component is missing or the object is inactive.
        if (GetComponent<NavMeshAgent>() && gameObject.activeSelf)
        {
            NMA.SetDestination(dis1);
            // Moving clears the attack flag both here and on NpcControl and sets animator state 1,
            // so any attack not yet played by AttackTest is dropped.
            isAttacking = false;
            nc.isAttacking = false;
            nc.SetAnimator(1);
        }
    }

    /// <summary>
    /// 判断区域内是否存在玩家
    /// 存在返回玩家坐标
    /// 否则回归原位
    /// </summary> 

    Vector3 isEnemyAlive()
    {
        // Vector3.zero serves as the "no target" result that AIControl checks for. For example, if
        // the nearest unit is 5 away and waringArea is 6, its local position is returned; if it is
        // 7 away, zero is returned.
        players = GuidanceControl.GetInstance().ai_all;
        player_pos = null;
        distan = 10;

        for (int i = 0; i < players.Count; i++)
        {
            // Skips destroyed entries and this unit itself.
            if (players[i] != null && players[i] != this.gameObject)
            {
                Vector3 v = players[i].transform.localPosition;
                float d = Vector3.Distance(this.transform.localPosition, v);

                if (d < distan)
                {
                    distan = d;
                    player_pos = players[i].transform;
                }
            }
        }

        if (distan < waringArea)
        {
            if (player_pos != null)
            {
                return player_pos.localPosition;
            }
            else
            {
                return new Vector3(0, 0, 0);
            }
        }
        else
        {
            return new Vector3(0, 0, 0);
        }
    }

    //AI攻击
    void AIAttack(Vector3 target)
    {
        
        // With an attack length of 4 and a warning range of 6: a target 5 away is chased, a target
        // 3 away is attacked, and a target 7 away sends the unit back toward EndPos.
        float d = Vector3.Distance(this.transform.localPosition, target);
        if (d > attackArea && d < waringArea)
        {//移动到攻击区域
            if (player_pos != null)
            {
                // If no nearest transform is stored, enemyPos keeps its last value.
                enemyPos = player_pos.position;
            }
            moveToDis(enemyPos);
            isAttacking = false;
        }
        else if (d < attackArea && d > 0)
        {//切换为攻击状态
            // The unit turns to face its target only while its own HP is above 100.
            if (nv.m_RealNowHp > 100)
            {
                this.transform.LookAt(player_pos);
            }
            AttackingEvent(target);
        }
        else if (d <= 0)
        {//玩家死亡
            isAttacking = false;
            moveToDis(EndPos);
        }
        else
        {//玩家离去
            isAttacking = false;
            moveToDis(EndPos);
        }
    }

    //AI攻击事件
    void AttackingEvent(Vector3 vec)
    {
        // Raising the flag lets AttackTest play the attack on its next pass. Below 15% of max HP
        // (under 15 of 100) the unit retreats to EndPos, and because moveToDis clears the flag, no
        // attack is queued in that case.
        isAttacking = true;
        if (nv.m_RealNowHp < nv.m_RealMaxHp * 0.15f)
        {
            if (vec == Vector3.zero)
            {
                //攻击失败
                isAttacking = false;
                moveToDis(EndPos);
            }
            else
            {
                //攻击成功
                isAttacking = true;
                moveToDis(EndPos);
            }
        }
    }

    /// <summary>
    /// 获取范围值
    /// </summary>
    int RangeVec(int pos_min, int pos_max)
    {
        // The int overload of Random.Range excludes the maximum, so (2, 5) yields 2, 3 or 4.
        return Random.Range(pos_min, pos_max);
    }

    /// <summary>
    /// 判断AI所处区域并随机返回终点坐标
    /// </summary>
    Vector3 WhichArea(Transform aiSelf)
    {
        // Integer ranges exclude the upper bound, so t0 gets x and z from {19, 20}.
        Vector3 t0 = new Vector3(Random.Range(19, 21), 0, Random.Range(19, 21));
        Vector3 t1 = new Vector3(Random.Range(11, 13), 0, Random.Range(26, 29));
        Vector3 t2 = new Vector3(Random.Range(27, 29), 0, Random.Range(26, 29));
        Vector3 t3 = new Vector3(Random.Range(11, 13), 0, Random.Range(11, 13));
        Vector3 t4 = new Vector3(Random.Range(27, 29), 0, Random.Range(11, 13));
        List<Vector3> group = new List<Vector3>() { t0, t1, t2, t3, t4 };

        float tempX = aiSelf.position.x;
        float tempZ = aiSelf.position.z;

        //判断位置是否在区域内
        if (tempX >= 19 && tempX < 21 && tempZ >= 19 && tempZ < 21)
        {
            group.RemoveAt(0);
            return group[Random.Range(0, 4)];
        }
        if (tempX >= 11 && tempX < 13 && tempZ >= 26 && tempZ < 29)
        {
            group.RemoveAt(1);
            return group[Random.Range(0, 4)];
        }
        if (tempX >= 27 && tempX < 29 && tempZ >= 16 && tempZ < 29)
        {
            group.RemoveAt(2);
            return group[Random.Range(0, 4)];
        }
        if (tempX >= 11 && tempX < 13 && tempZ >= 11 && tempZ < 13)
        {
            group.RemoveAt(3);
            return group[Random.Range(0, 4)];
        }
        if ((tempX >= 27 && tempX < 29 && tempZ >= 11 && tempZ < 13))
        {
            group.RemoveAt(4);
            return group[Random.Range(0, 4)];
        }
        // Outside every region, any of the five may be chosen.
        return group[Random.Range(0, 5)];
    }

    void AIControl(Vector3 EndVec)
    {
        Vector3 nearEnemy = isEnemyAlive();
        if (nearEnemy == Vector3.zero)
        {
            moveToDis(EndVec);
        }
        else
        {
            AIAttack(nearEnemy);
        }
    }

    //攻击
    IEnumerator AttackTest()
    {
        // Checks the flag every frame. After an attack it waits m_AttackSpeed seconds, which
        // spaces out attacks; in GameAttackMode 0 the flag is also cleared, so each AttackingEvent
        // yields a single attack.
        while (true)
        {
            if (isAttacking)
            {
                nc.isAttacking = true;
                nc.SetAnimator(0);
                nc.SetAnimator(2);
                nc.SetAttackState(true);
                if (StaticData.GameAttackMode == 0)
                {
                    isAttacking = false;
                }
                yield return new WaitForSeconds(nv.m_AttackSpeed);
            }
            yield return 0;
        }
    }
}
