/*
 * Drives one character: movement each physics step, pistol reload timing, a repeating auto-attack,
 * weapon swaps that rebuild the visible model, and the flags that skills (hide, cure, rescue,
 * stun, teleport) lock and unlock. Local input reaches it through setMoveDir, setRotateDir and
 * SetAttackState, while remote updates arrive through setAimPos and setAttack. Stats, the isDid
 * flag, UI bars and effects live on the NpcValue component cached in Awake, so Awake must run
 * before any other member. The moveEnabled and attackEnabled flags gate new movement and attack
 * requests; skill methods clear them and the matching end methods set them back.
 */
using UnityEngine;
using System.Collections;
public class NpcControl : MonoBehaviour
{

    /// <summary>
    /// True while FixedUpdate advances the transform along moveDir; SetAnimator case 2 also reads
    /// it to choose between two attack animations.
    /// </summary>
    [HideInInspector]
    public bool isMoving = false;

    /// <summary>
    /// While true, the CheckAttack coroutine calls Attack once per cooldown; in GameOpnMode 1 it
    /// also blocks setRotateDir so auto-aim is not overridden.
    /// </summary>
    [HideInInspector]
    public bool isAttacking = false;

    /// <summary>
    /// Pistol magazine size; Attack only spends bullets when m_weaponType is 2.
    /// </summary>
    private const int bulletMaxNum = 5;
    private int bulletNum = bulletMaxNum;
    /// <summary>
    /// Seconds since the reload began; FixedUpdate refills after 2 s and sets the bar to reloadTime
    /// * 0.5, so the bar reads 1.0 at the end.
    /// </summary>
    private float reloadTime = 0;
    private bool isReload = false;
    /// <summary>
    /// Cleared by stun, cure and rescue skills; while false, setMoveDir and UseFlashSkill do
    /// nothing.
    /// </summary>
    private bool moveEnabled = true;
    /// <summary>
    /// While false, SetAttackState ignores every call, so skills call SetAttackState(false) before
    /// clearing this flag.
    /// </summary>
    private bool attackEnabled = true;

    /// <summary>
    /// Spawn point for bullets and parent of melee weapon objects; its local position is set from
    /// firePos whenever the model is rebuilt.
    /// </summary>
    public Transform shellPoint;
    /// <summary>
    /// Set for 0.1 s after a weapon change so setMoveDir cannot restart movement while the model is
    /// swapped.
    /// </summary>
    private bool isDelayMove = false;

    /// <summary>
    /// Heading in radians in the XZ plane: FixedUpdate moves by cos on x and sin on z, so 0 points
    /// along +X and pi/2 along +Z.
    /// </summary>
    private float moveDir;
    private float rotateDir;
    /// <summary>
    /// Found lazily by SetAnimator from the child named "model"; because Unity compares a destroyed
    /// object as equal to null, the lookup repeats after CreateModel replaces that child.
    /// </summary>
    private ModelSet modelSet;
    private AnimatorStateInfo animatorInfo;
    private NpcValue npcValue;

    /// <summary>
    /// Reused buffer for GetPos; as Vector2 is a struct, callers receive a copy.
    /// </summary>
    private Vector2 nowPos;

    /// <summary>
    /// Last target position from setAimPos; FixedUpdate re-applies it every step while moving so
    /// remote characters stop or re-steer.
    /// </summary>
    private Vector2 aimPos;
    /// <summary>
    /// True only for the local player in GameChooseMode 2 with groupId 1; enables the nearby
    /// cure/rescue scan in FixedUpdate.
    /// </summary>
    private bool isNeedCheck = false;

    /// <summary>
    /// isUseCure and isUseRescure are never both set: the scan sets at most one, and only while
    /// both are false.
    /// </summary>
    private bool isUseCure = false;
    private bool isUseRescure = false;
    /// <summary>
    /// Gid of the character the cure or rescue button currently targets; reset to 0 when the target
    /// leaves range or the list.
    /// </summary>
    private long aimGid;

    /// <summary>
    /// Gid of the character rescuing this one, stored by BeRescuedState and used by beRescued to
    /// tell the rescuer to finish.
    /// </summary>
    [HideInInspector]
    public long rescueGid;

    //是否是禁言状态（尖叫状态）
    private bool isScreamState = false;

    private Transform humanTr;
    /// <summary>
    /// Current melee weapon object under shellPoint, made by changeWeapon for types 3 and 4;
    /// Attack_Sword and Attack_Spear act only when it exists.
    /// </summary>
    private GameObject wpnGo;
    private SpearAttack spearAttack;
    private KnifeAttack knifeAttack;
    private GameObject wpnEffect;
    private Vector2 sendPos;
    /// <summary>
    /// Accumulates frame time in pcMoveSend so position packets go out at most about every 0.3 s.
    /// </summary>
    private float moveTime;


    void Awake()
    {
        // Every other member dereferences npcValue, so this component needs NpcValue on the same
        // object.
        npcValue = this.GetComponent<NpcValue>();
    }

    void Start()
    {

        isMoving = false;
        // The attack loop runs for as long as this component's object stays active.
        StartCoroutine(CheckAttack());

        if (StaticData.GameChooseMode == 2 && StaticData.PlayerGid == npcValue.npcGid && npcValue.groupId == 1)
        {
            isNeedCheck = true;
        }
    }

    /// <summary>
    /// While moving, sends the position once accumulated time passes 0.3 s (at 60 fps, on about the
    /// 19th call), skipped during guidance; when called with false it stops movement and sends one
    /// final position, but only if the character was moving, so repeated stop calls send nothing.
    /// </summary>
    private void pcMoveSend(bool isMove)
    {
        if (isMove)
        {
            if (!StaticData.isGuidance)
            {
                moveTime += Time.deltaTime;
                if (moveTime > 0.3f)
                {
                    moveTime = 0;
                    sendPos = GetPos();
                    Msg msg = SendMsgMng.Get().GetMsg((short)PT.SEND_MOVE);
                    msg.BeginPack();
                    // Packs world x then world z, since GetPos maps z into its y.
                    msg.PackFloat(sendPos.x);
                    msg.PackFloat(sendPos.y);
                    msg.EndPack();
                    msg.Send();
                }
            }
        }
        else
        {
            if (this.gameObject != null)
            {
                if (isMoving)
                {
                    stopMove();
                    sendPos = GetPos();
                    Msg msg = SendMsgMng.Get().GetMsg((short)PT.SEND_MOVE);
                    msg.BeginPack();
                    msg.PackFloat(sendPos.x);
                    msg.PackFloat(sendPos.y);
                    msg.EndPack();
                    msg.Send();
                }

            }
        }
    }

    #region 修改

    /// <summary>
    /// Order per step: a dead (isDid) character does nothing, not even reload or scanning;
    /// otherwise move, sync animation speed, advance reload, then run the cure/rescue scan. Unity
    /// returns the fixed timestep from Time.deltaTime inside FixedUpdate.
    /// </summary>
    void FixedUpdate()
    {
        if (npcValue.isDid)
        {
            return;
        }

        if (isMoving)
        {
            // Example: moveDir 0, speed 3, step 0.02 s gives +0.06 on x and no change on y.
            Vector3 changerPos = new Vector3(Mathf.Cos(moveDir), 0, Mathf.Sin(moveDir)) * Time.deltaTime * npcValue.m_RealMoveSpeed;
            transform.position += changerPos;
            // For the local player setAimPos returns at once, so this only stops, steers or snaps
            // remote characters.
            setAimPos(aimPos);

        }

        IfNeedChangeSpeed();

        if (isReload)
        {
            // Example: after 1 s the bar shows 0.5; at 2 s the magazine refills to bulletMaxNum
            // and the bar resets to 0.
            reloadTime += Time.deltaTime;
            npcValue.reloadBar.fillAmount = reloadTime * 0.5f;
            if (reloadTime >= 2f)
            {
                reloadTime = 0;
                bulletNum = bulletMaxNum;
                isReload = false;
                npcValue.reloadBar.fillAmount = 0;
            }
        }

        if (isNeedCheck && !npcValue.isDid)
        {

            // With no target held, checks other characters within 1 unit (3D distance, own entry
            // skipped); the first group-1 match decides: alive and hurt offers cure (button 3),
            // dead offers rescue (button 4). The loop breaks on that first group-1 match even if
            // it was alive at full health, so later candidates wait for the next step.
            if (!isUseCure && !isUseRescure)
            {
                foreach (System.Collections.Generic.KeyValuePair<long, GameObject> pair in GameManager.GetInstance().allNpc)
                {
                    if (StaticData.PlayerGid == pair.Key)
                    {
                        continue;
                    }

                    Transform tr = pair.Value.transform;
                    float dis = Vector3.Distance(tr.position, this.transform.position);
                    if (dis <= 1)
                    {
                        NpcValue value = tr.GetComponent<NpcValue>();
                        if (value != null && value.groupId == 1)
                        {
                            if (!value.isDid)
                            {
                                if (value.m_RealNowHp < value.m_RealMaxHp)
                                {
                                    isUseCure = true;
                                    aimGid = value.npcGid;
                                    GameManager.GetInstance().SetSpecicalSkillShow(true, 3, aimGid);
                                }
                            }
                            else
                            {
                                isUseRescure = true;
                                aimGid = value.npcGid;
                                GameManager.GetInstance().SetSpecicalSkillShow(true, 4, aimGid);
                            }
                            break;
                        }
                    }
                }
            }
            else
            {
                // With a target held, the button is hidden with the same code (3 or 4) and aimGid
                // reset when the target moves beyond 1 unit or leaves allNpc.
                if (GameManager.GetInstance().allNpc.ContainsKey(aimGid))
                {
                    Transform tr = GameManager.GetInstance().allNpc[aimGid].transform;
                    float dis = Vector3.Distance(tr.position, this.transform.position);
                    if (dis > 1)
                    {
                        if (isUseCure)
                        {
                            GameManager.GetInstance().SetSpecicalSkillShow(false, 3, aimGid);
                            isUseCure = false;
                            aimGid = 0;
                        }
                        else
                        {
                            GameManager.GetInstance().SetSpecicalSkillShow(false, 4, aimGid);
                            isUseRescure = false;
                            aimGid = 0;
                        }
                    }
                }
                else
                {
                    if (isUseCure)
                    {
                        GameManager.GetInstance().SetSpecicalSkillShow(false, 3, aimGid);
                        isUseCure = false;
                        aimGid = 0;
                    }
                    else
                    {
                        GameManager.GetInstance().SetSpecicalSkillShow(false, 4, aimGid);
                        isUseRescure = false;
                        aimGid = 0;
                    }
                }
            }
        }

    }

    /// <summary>
    /// Ignored when dead, when movement is disabled, or during the post-swap delay. The first
    /// accepted call starts movement, plays animation 1 and updates the fear state; later calls
    /// only change the heading.
    /// </summary>
    public void setMoveDir(float _dir)
    {
        if (npcValue.isDid)
        {
            return;
        }

        if (!moveEnabled)
        {
            return;
        }

        if (isDelayMove)
        {
            return;
        }
        if (!isMoving)
        {
            isMoving = true;
            SetAnimator(1);
            npcValue.ChangeFearState(isMoving);
        }

        moveDir = _dir;
    }

    /// <summary>
    /// Only acts when moving, so calling it twice does not replay the animation or fear change.
    /// </summary>
    public void stopMove()
    {
        if (isMoving)
        {
            isMoving = false;
            SetAnimator(0);
            npcValue.ChangeFearState(isMoving);
        }
    }

    /// <summary>
    /// Sets yaw in degrees; in GameOpnMode 1 this is frozen while attacking because CheckEnemyDir
    /// turns the character instead.
    /// </summary>
    public void setRotateDir(float _angle)
    {
        if (npcValue.isDid)
        {
            return;
        }

        if (StaticData.GameOpnMode == 1 && isAttacking)
        {
            return;
        }
        rotateDir = _angle;
        transform.localRotation = Quaternion.Euler(Vector3.up * rotateDir);
    }

    /// <summary>
    /// Only real changes act; in GameChooseMode 2 group 1 halves the speed rate while attacking and
    /// restores 1 when stopping.
    /// </summary>
    public void SetAttackState(bool _state)
    {
        if (!attackEnabled)
        {
            return;
        }
        if (isAttacking != _state)
        {
            isAttacking = _state;           //是否启动射击
            if (isAttacking)
            {
                if (StaticData.GameChooseMode == 2 && npcValue.groupId == 1)
                {
                    npcValue.SetSpeedRate(0.5f);
                }
            }
            else
            {
                if (StaticData.GameChooseMode == 2 && npcValue.groupId == 1)
                {
                    npcValue.SetSpeedRate(1);
                }
            }
        }
    }


    /// <summary>
    /// Maps world x and z to the Vector2 x and y used by all position messages; height is dropped.
    /// </summary>
    public Vector2 GetPos()
    {
        nowPos.x = this.transform.position.x;
        nowPos.y = this.transform.position.z;
        return nowPos;
    }

    /// <summary>
    /// Remote-only positioning: under 0.1 units it stops, under 4 units it steers toward the
    /// target, otherwise it snaps there with height 0. Example from (0,0): target (1,1) is 1.41
    /// away, heading atan2(1,1) = 0.785 rad; target (3,3) is 4.24 away, so it snaps.
    /// </summary>
    public void setAimPos(Vector2 pos)
    {
        if (npcValue.npcGid == StaticData.PlayerGid)
        {
            return;
        }
        aimPos = pos;
        float distance = Vector2.Distance(GetPos(), aimPos);
        if (distance < 0.1f)
        {
            stopMove();
        }
        else if (distance < 4.0f)
        {
            // Same angle convention as moveDir: y difference uses world z, x difference uses world
            // x.
            float qx = Mathf.Atan2(pos.y - this.transform.position.z, pos.x - this.transform.position.x);
            setMoveDir(qx);
        }
        else
        {
            transform.position = new Vector3(aimPos.x, 0, aimPos.y);
        }
    }

    #endregion

    #region 动作控制
    /// <summary>
    /// Maps caller ids to ModelSet animation indexes; id 0 is what stopMove uses and id 5 does
    /// nothing. Every id except 4 is ignored while isDid is set.
    /// </summary>
    public void SetAnimator(int _id)
    {
        if (modelSet == null)
        {
            Transform trModel = this.transform.FindChild("model");
            if (trModel != null)
            {
                modelSet = trModel.GetComponent<ModelSet>();
            }
        }
        if (modelSet == null)
        {
            return;
        }

        // Lets the death animation (4) play after isDid is already true.
        if (_id != 4)
        {
            if (npcValue.isDid)
            {
                return;
            }
        }
        switch (_id)
        {
            case 0:
                modelSet.SetAnim(2);
                break;
            case 1:
                modelSet.SetAnim(1);       //移动
                break;
            case 2:                  //攻击
                if (isMoving)
                {
                    modelSet.SetAnim(4);
                }
                else
                {
                    modelSet.SetAnim(3);
                }
                break;
            case 3:
                modelSet.SetAnim(5);
                break;
            case 4:               //死亡
                modelSet.SetAnim(7);
                break;
            case 5:
                break;
        }
    }

    /// <summary>
    /// Example: m_AttackSpeed 2 gives 0.67 * 2 = 1.34; m_AttackSpeed 1.2 gives 0.804, raised to the
    /// floor of 1.
    /// </summary>
    private float GetAttackSpeed()
    {
        float normalTime = 0.67f;
        float actTime = normalTime * npcValue.m_AttackSpeed;
        if (actTime < 1)
        {
            actTime = 1;
        }
        return actTime;
    }
    private void IfNeedChangeSpeed()
    {
        if (modelSet != null)
        {
            // Pushes m_animRate every physics step; does nothing until SetAnimator has cached
            // modelSet.
            modelSet.IfNeedChangeSpeed(npcValue.m_animRate);
        }
    }
    #endregion
    #region 攻击――发射子弹
    /// <summary>
    /// Applies an attack reported for this character: the angle is in the sent convention and 90 -
    /// angle turns it back to yaw. Example: Attack sends 330 for yaw 120; here 90 - 330 = -240, the
    /// same heading as 120.
    /// </summary>
    public void setAttack(short _angle)
    {
        if (npcValue.isDid)
        {
            return;
        }

        short digAngle = (short)(90 - _angle);
        transform.localRotation = Quaternion.Euler(Vector3.up * digAngle);
        SetAnimator(2);
        if (npcValue.npcGid == StaticData.PlayerGid)
        {
            // The attack sound plays only for the local player.
            AudioControl.GetInstance().playWhichAudio(this.gameObject, "adv_atk_attack");
        }
        DelayFire();

    }
    /// <summary>
    /// Fires after a fraction of the cooldown chosen by weapon type: with m_AttckCDTime 1 s, bow,
    /// pistol and spear wait 0.5 s, Bome 0.3 s and sword 0.1 s. Other types fire nothing. Invoke
    /// finds the targets by name, so renaming a method stops it from being called without any
    /// compile error.
    /// </summary>
    private void DelayFire()
    {
        switch (npcValue.m_weaponType)
        {
            case 1:
                Invoke("Attack_Bow", npcValue.m_AttckCDTime * 0.5f);
                break;
            case 2:
                Invoke("Attack_Pistol", npcValue.m_AttckCDTime * 0.5f);
                break;
            case 3:
                Invoke("Attack_Sword", npcValue.m_AttckCDTime * 0.1f);
                break;
            case 4:
                Invoke("Attack_Spear", npcValue.m_AttckCDTime * 0.5f);
                break;
            case 5:
                Invoke("Attack_Bome", npcValue.m_AttckCDTime * 0.3f);
                break;
        }
    }


    #region 攻击
    /// <summary>
    /// Bullet kinds passed to CreateBullet: bow 0, pistol 1, spear 3, Bome 4.
    /// </summary>
    private void Attack_Bow()
    {
        GameManager.GetInstance().CreateBullet(0, shellPoint, npcValue.m_AttackLength, npcValue.npcGid, npcValue.groupId, npcValue.m_RealAttack, npcValue.m_value4);
    }
    private void Attack_Pistol()
    {
        GameManager.GetInstance().CreateBullet(1, shellPoint, npcValue.m_AttackLength, npcValue.npcGid, npcValue.groupId, npcValue.m_RealAttack, npcValue.m_value4);
    }
    private void Attack_Sword()
    {
        if (wpnGo != null && knifeAttack != null)
        {
            knifeAttack.InitData(npcValue.npcGid, npcValue.groupId, npcValue.m_RealAttack, npcValue.m_value4, npcValue.m_AttackLength);
            knifeAttack.Attack();
        }
    }
    /// <summary>
    /// spearSpeed is set so the thrust covers the attack length in spearTime: length 4 and
    /// spearTime 0.5 give 8 units per second. The CreateBullet call below runs even when no spear
    /// object exists.
    /// </summary>
    private void Attack_Spear()
    {
        if (wpnGo != null && spearAttack != null)
        {
            spearAttack.InitData(npcValue.npcGid, npcValue.groupId, npcValue.m_RealAttack, npcValue.m_value4, npcValue.m_AttackLength);
            spearAttack.spearSpeed = npcValue.m_AttackLength / spearAttack.spearTime;
            spearAttack.Attack(transform.forward);
        }
        GameManager.GetInstance().CreateBullet(3, this.transform, npcValue.m_AttackLength);
    }
    private void Attack_Bome()
    {
        GameManager.GetInstance().CreateBullet(4, shellPoint, npcValue.m_AttackLength, npcValue.npcGid, npcValue.groupId, npcValue.m_RealAttack, npcValue.m_value4);
    }
    #endregion

    #endregion

    #region 切换武器
    /// <summary>
    /// Same id does nothing. Otherwise it halts movement directly (no stopMove animation or fear
    /// change), blocks movement for 0.1 s, updates weapon data, clears shellPoint children,
    /// rebuilds the model and creates the melee object. ChangeWeaponData must come first because
    /// every later step reads the new m_weaponType.
    /// </summary>
    public void changeWeapon(int _id)
    {
        if (_id != npcValue.m_weaponId)
        {
            isMoving = false;
            isDelayMove = true;
            Invoke("MoveReSetNor", 0.1f);


            npcValue.ChangeWeaponData(_id);

            if (shellPoint.childCount > 0)
            {
                for (int i = 0; i < shellPoint.childCount; i++)
                {
                    Destroy(shellPoint.GetChild(i).gameObject);
                }
            }
            CreateModel(npcValue.m_weaponType);

            switch (npcValue.m_weaponType)
            {
                case 3:
                    wpnGo = Instantiate<GameObject>(GameManager.GetInstance().knife, shellPoint);
                    wpnGo.transform.localPosition = Vector3.zero;
                    // Knife depth scales with attack length: length 4 gives a z scale of 2.
                    wpnGo.transform.localScale = new Vector3(1,1, npcValue.m_AttackLength * 1.0f / 2);
                    wpnGo.transform.localRotation = Quaternion.Euler(this.transform.forward);
                    wpnGo.name = "Knife";
                    wpnGo.SetActive(false);
                    // The KnifeAttack sits on a child named "Knife" inside the prefab; the weapon
                    // object starts inactive.
                    knifeAttack = wpnGo.transform.FindChild("Knife").GetComponent<KnifeAttack>();
                    break;
                case 4:
                    wpnGo = Instantiate<GameObject>(GameManager.GetInstance().spear, shellPoint);
                    wpnGo.transform.localPosition = Vector3.zero;
                    wpnGo.transform.localRotation = Quaternion.Euler(this.transform.forward);
                    wpnGo.name = "Spear";
                    spearAttack = wpnGo.GetComponent<SpearAttack>();
                    break;
            }
        }
    }

    /// <summary>
    /// Invoke target from changeWeapon; ends the post-swap movement block.
    /// </summary>
    private void MoveReSetNor()
    {
        isDelayMove = false;
    }

    /// <summary>
    /// Indexed by weapon type minus 1, so it covers types 1 to 5; CreateModel assigns the entry to
    /// shellPoint.
    /// </summary>
    private Vector3[] firePos =
    {
        new Vector3(0 , 0.762f , 0.365f),
        new Vector3(0 , 0.863f , 1.1f ),
        new Vector3(0 , 0.666f , 0.611f),
        new Vector3(0 , 0.545f , 0.295f),
        new Vector3(0 , 0.979f , 0.658f)
    };

    /// <summary>
    /// Replaces the "model" child for the given weapon type; when no model exists yet, effect 4
    /// plays instead of destroying. npcModelId above 3 picks the female list, otherwise the male
    /// list, at index newType - 1.
    /// </summary>
    private void CreateModel(byte newType)
    {
        Transform trModel = this.transform.FindChild("model");
        if (trModel != null)
        {
            Destroy(trModel.gameObject);
        }
        else
        {
            npcValue.playEffect(4);
        }

        GameObject modelGO;
        if (npcValue.npcModelId > 3)
        {
            modelGO = Instantiate(GameManager.GetInstance().femaleModel[newType - 1]) as GameObject;
        }
        else
        {
            modelGO = Instantiate(GameManager.GetInstance().maleModel[newType - 1]) as GameObject;
        }


        modelGO.transform.parent = this.transform;
        modelGO.transform.localPosition = Vector3.zero;
        modelGO.transform.localRotation = Quaternion.identity;
        modelGO.transform.localScale = Vector3.one;
        modelGO.name = "model";
        shellPoint.localPosition = firePos[newType - 1];
        // The delayed call runs in a later frame, after Unity has carried out the deferred Destroy
        // of the old model, so the name lookup there finds the new one.
        Invoke("ChangeModelType", 0.03f);
    }

    /// <summary>
    /// Dresses the new model: the character is moved to local origin while parts attach, then
    /// returned. modelId is weapon type + 5 for npcModelId below 4 (type 2 gives 7) and weapon type
    /// itself otherwise, the same split CreateModel uses. Face parts come from the modelling table
    /// and clothing from the clothes table, keyed by GetXmlHeadStr of the id and read from the
    /// "model" column; an id of 0 leaves that slot empty.
    /// </summary>
    private void ChangeModelType()
    {
        Vector3 tempPos = this.transform.localPosition;
        this.transform.localPosition = Vector3.zero;
        ModelSet modelSet = this.transform.FindChild("model").GetComponent<ModelSet>();
        TableValue ctable = XmlHelper.GetInstance().ReadFile("DataTable_Character_Modelling");
        TableValue cloTable = XmlHelper.GetInstance().ReadFile("DataTable_Character_Clothes");
        if (modelSet != null)
        {
            string _key = string.Empty;
            if (npcValue.npcModelId < 4)              //男性
            {
                modelSet.modelId = npcValue.m_weaponType + 5;
                if (npcValue.m_weaponType == 1)       //handle weapon(bow)
                {
                    // The bow is attached by the model's WeaponSet; the other types add a named
                    // weapon part.
                    WeaponSet bowSet = this.transform.FindChild("model").GetComponent<WeaponSet>();
                    if (bowSet != null)
                    {
                        bowSet.AddWeapon();
                    }
                    else
                    {
                        Debug.LogError("WeaponSet is null");
                    }
                }
                else if (npcValue.m_weaponType == 2)
                {
                    modelSet.AddPart("weapon", "male_weapon_pistol_01");
                }
                else if (npcValue.m_weaponType == 3)
                {
                    modelSet.AddPart("weapon", "male_weapon_sword_01");
                }
                else if (npcValue.m_weaponType == 4)
                {
                    modelSet.AddPart("weapon", "male_weapon_gun_01");
                }
                else if (npcValue.m_weaponType == 5)
                {
                    modelSet.AddPart("weapon", "male_weapon_grenade_01");
                }

            }
            else                   //女性
            {
                modelSet.modelId = 0 + npcValue.m_weaponType;
                if (npcValue.m_weaponType == 1)       //handle weapon(bow)
                {
                    WeaponSet bowSet = this.transform.FindChild("model").GetComponent<WeaponSet>();
                    if (bowSet != null)
                    {
                        bowSet.AddWeapon();
                    }
                    else
                    {
                        Debug.LogError("WeaponSet is null");
                    }
                }
                else if (npcValue.m_weaponType == 2)
                {
                    modelSet.AddPart("weapon", "female_weapon_pistol_01");
                }
                else if (npcValue.m_weaponType == 3)
                {
                    modelSet.AddPart("weapon", "female_weapon_sword_01");
                }
                else if (npcValue.m_weaponType == 4)
                {
                    modelSet.AddPart("weapon", "female_weapon_gun_01");
                }
                else if (npcValue.m_weaponType == 5)
                {
                    modelSet.AddPart("weapon", "female_weapon_grenade_01");
                }
            }

            if (npcValue.p_eyeId != 0)
            {
                _key = MyTools.GetXmlHeadStr(npcValue.p_eyeId);
                _key = ctable[_key]["model"];
                modelSet.AddPart("eye", _key);
            }
            if (npcValue.p_eyebrowId != 0)
            {
                _key = MyTools.GetXmlHeadStr(npcValue.p_eyebrowId);
                _key = ctable[_key]["model"];
                modelSet.AddPart("eyebrow", _key);
            }
            if (npcValue.p_mouthId != 0)
            {
                _key = MyTools.GetXmlHeadStr(npcValue.p_mouthId);
                _key = ctable[_key]["model"];
                modelSet.AddPart("mouth", _key);
            }

            if (npcValue.p_clothId != 0)
            {
                _key = MyTools.GetXmlHeadStr(npcValue.p_clothId);
                _key = cloTable[_key]["model"];
                modelSet.AddPart("cloth", _key);
            }
            if (npcValue.p_pantsId != 0)
            {
                _key = MyTools.GetXmlHeadStr(npcValue.p_pantsId);
                _key = cloTable[_key]["model"];
                modelSet.AddPart("pants", _key);
            }
            if (npcValue.p_hairId != 0)
            {
                _key = MyTools.GetXmlHeadStr(npcValue.p_hairId);
                _key = cloTable[_key]["model"];
                modelSet.AddPart("hair", _key);
            }
            if (npcValue.p_shoesId != 0)
            {
                _key = MyTools.GetXmlHeadStr(npcValue.p_shoesId);
                _key = cloTable[_key]["model"];
                modelSet.AddPart("shoes", _key);
            }
            // The socks part is added only for shoes id 28, and not when pants id is 18.
            if (npcValue.p_shoesId == 28 && npcValue.p_pantsId != 18)
            {
                modelSet.AddPart("socks", "female_shoes_004_1");
            }
            if (npcValue.p_dress1Id != 0)
            {
                _key = MyTools.GetXmlHeadStr(npcValue.p_dress1Id);
                _key = cloTable[_key]["model"];
                modelSet.AddPart("dress1", _key);
            }
            if (npcValue.p_dress2Id != 0)
            {
                _key = MyTools.GetXmlHeadStr(npcValue.p_dress2Id);
                _key = cloTable[_key]["model"];
                modelSet.AddPart("dress2", _key);
            }
        }
        else
        {
            Debug.LogError("modelSet is null");
        }
        this.transform.localPosition = tempPos;
    }

    #endregion



    #region 自动攻击
    /// <summary>
    /// One attack step: skipped when dead or damaged. A pistol spends a bullet and cannot fire
    /// while reloading; the fifth shot still goes out and starts the 2 s reload. In GameOpnMode 1
    /// it first turns toward the nearest enemy, then either sends the angle to the server or
    /// applies it locally through SetGastAttack.
    /// </summary>
    private void Attack()
    {
        if (npcValue.isDid || npcValue.isDamage)
        {
            return;
        }

        if (npcValue.m_weaponType == 2)
        {
            if (isReload)
            {
                return;
            }
            bulletNum--;
            if (bulletNum <= 0)
            {
                npcValue.reloadBar.fillAmount = 0;
                isReload = true;
                reloadTime = 0;
            }
        }
        if (StaticData.GameOpnMode == 1)
        {
            CheckEnemyDir();
        }

        if (StaticData.GameOnline)
        {
            // The short cast drops the fraction of the 0 to 360 yaw; 90 - yaw is wrapped into 0 to
            // 360, so yaw 30 sends 60 and yaw 120 sends 330.
            short digAngle = (short)transform.eulerAngles.y;
            digAngle = (short)(90 - digAngle);
            if (digAngle < 0)
            {
                digAngle = (short)(digAngle + 360);
            }

            Msg msg = SendMsgMng.Get().GetMsg((short)PT.SEND_ATTACK);
            msg.BeginPack();
            msg.PackInt16(digAngle);
            msg.EndPack();
            msg.Send();
        }
        else
        {
            short digAngle = (short)(transform.eulerAngles.y);
            digAngle = (short)(90 - digAngle);
            if (digAngle < 0)
            {
                digAngle = (short)(digAngle + 360);
            }
            GameManager.GetInstance().SetGastAttack(npcValue.npcGid, digAngle);
        }
    }

    /// <summary>
    /// Turns toward the nearest living, non-hidden target within 10 units, shrinking the limit on
    /// each hit so the closest wins. Mode 0 accepts anyone except the local player; modes 1 and 2
    /// accept anyone outside the local player's group, so filtering uses the local player's gid and
    /// group, not this character's.
    /// </summary>
    public void CheckEnemyDir()
    {
        GameObject tempGo = null;
        float disLimit = 10;
        foreach (System.Collections.Generic.KeyValuePair<long, GameObject> pair in GameManager.GetInstance().allNpc)
        {
            Transform tr = pair.Value.transform;
            float dis = Vector3.Distance(tr.position, this.transform.position);
            if (dis < disLimit)
            {
                NpcValue value = tr.GetComponent<NpcValue>();
                if (value != null)
                {
                    if (!value.isDid && !value.isHideState)
                    {
                        if (StaticData.GameChooseMode == 0)
                        {
                            if (value.npcGid != StaticData.PlayerGid)
                            {
                                disLimit = dis;
                                tempGo = pair.Value;
                            }
                        }
                        else if (StaticData.GameChooseMode == 1 || StaticData.GameChooseMode == 2)
                        {
                            if (value.groupId != StaticData.PlayerGroupId)
                            {
                                disLimit = dis;
                                tempGo = pair.Value;
                            }
                        }
                    }
                }
            }
        }
        if (tempGo != null)
        {
            this.transform.LookAt(tempGo.transform.position);
        }
    }

    /// <summary>
    /// Polls each frame; when attacking it attacks, in GameAttackMode 0 clears the attack state so
    /// only one shot fires, then waits the cooldown. The extra frame wait makes the interval
    /// cooldown plus one frame, e.g. 1 s plus a frame.
    /// </summary>
    IEnumerator CheckAttack()
    {
        while (true)
        {
            if (isAttacking)
            {
                Attack();
                if (StaticData.GameAttackMode == 0)
                {
                    SetAttackState(false);
                }

                yield return new WaitForSeconds(npcValue.m_AttckCDTime);
                
            }
            yield return null;
        }
    }

    /// <summary>
    /// One CheckAttack step without the cooldown wait.
    /// </summary>
    void StartAttack()
    {
        Attack();
        if (StaticData.GameAttackMode == 0)
        {
            SetAttackState(false);
        }
    }

    /// <summary>
    /// Clears isMoving directly, so no stop animation or fear change runs.
    /// </summary>
    public void StopAttack()
    {
        SetAttackState(false);
        isMoving = false;
    }

    /// <summary>
    /// Removes the map marker and stops attacking before disabling attacks, since SetAttackState is
    /// ignored once attackEnabled is false. isHideState keeps this character out of CheckEnemyDir.
    /// For others, the message object is hidden and every descendant moved to layer 12; movement
    /// stays allowed.
    /// </summary>
    public void UseHideSkill()
    {
        GameManager.GetInstance().SetMapState(false, 0, npcValue.npcGid, 0, 0);
        this.SetAttackState(false);
        isMoving = false;
        attackEnabled = false;
        npcValue.isHideState = true;
        SetAnimator(0);
        if (npcValue.npcGid != StaticData.PlayerGid)
        {
            npcValue.msgGo.SetActive(false);
            ChangeAllNode(12, this.transform);
        }
    }

    /// <summary>
    /// Restores the map marker at the local x and z: kind 1 for the local player, 2 for others in
    /// mode 0; in modes 1 and 2, 3 for teammates and 2 for other groups. Non-local characters get
    /// their message object back and descendants moved to layer 9.
    /// </summary>
    public void CancleHideSkill()
    {
        if (StaticData.GameChooseMode == 0)
        {
            if (npcValue.npcGid == StaticData.PlayerGid)
            {
                GameManager.GetInstance().SetMapState(true, 1, npcValue.npcGid, this.transform.localPosition.x, this.transform.localPosition.z);
            }
            else
            {
                GameManager.GetInstance().SetMapState(true, 2, npcValue.npcGid, this.transform.localPosition.x, this.transform.localPosition.z);
            }
        }
        else if (StaticData.GameChooseMode == 1 || StaticData.GameChooseMode == 2)
        {
            if (npcValue.npcGid == StaticData.PlayerGid)
            {
                GameManager.GetInstance().SetMapState(true, 1, npcValue.npcGid, this.transform.localPosition.x, this.transform.localPosition.z);
            }
            else
            {
                if (npcValue.groupId == StaticData.PlayerGroupId)
                {
                    GameManager.GetInstance().SetMapState(true, 3, npcValue.npcGid, this.transform.localPosition.x, this.transform.localPosition.z);
                }
                else
                {
                    GameManager.GetInstance().SetMapState(true, 2, npcValue.npcGid, this.transform.localPosition.x, this.transform.localPosition.z);
                }
            }
        }
        attackEnabled = true;
        npcValue.isHideState = false;
        if (npcValue.npcGid != StaticData.PlayerGid)
        {
            npcValue.msgGo.SetActive(true);
            ChangeAllNode(9, this.transform);
        }
    }

    /// <summary>
    /// Depth-first recursion over all descendants; the starting transform's own layer is left
    /// unchanged.
    /// </summary>
    private void ChangeAllNode(byte _layerId,Transform parent)
    {
        for (int i = 0; i < parent.childCount;i++ )
        {
            Transform child = parent.GetChild(i);
            if(child == null)
            {
                continue;
            }
            child.gameObject.layer = _layerId;
            ChangeAllNode(_layerId,child);
        }
    }

    /// <summary>
    /// Teleports only while movement is allowed; no aim or snapping logic runs.
    /// </summary>
    public void UseFlashSkill(Vector3 _pos)
    {
        if(!moveEnabled)
        {
            return;
        }
      
        this.transform.position = _pos;
    }

    /// <summary>
    /// Locks movement and attack while curing and shows effect 4 at the screen position of UIPoint
    /// (the Vector3 screen point is narrowed to x and y). CancleCure undoes it.
    /// </summary>
    public void UseCureSkill()
    {
        this.SetAttackState(false);
        isMoving = false;
        npcValue.ChangeFearState(isMoving);
        SetAnimator(0);
        attackEnabled = false;
        moveEnabled = false;

        Vector2 pos = Camera.main.WorldToScreenPoint(npcValue.UIPoint.position);
        GameManager.GetInstance().CreateEffect(4, npcValue.npcGid, pos.x, pos.y);
        npcValue.isHaveEffect = true;
    }

    /// <summary>
    /// Same lock as UseCureSkill for the character being cured, with effect 2; also ended by
    /// CancleCure.
    /// </summary>
    public void BeCuredSkill()
    {
        this.SetAttackState(false);
        isMoving = false;
        npcValue.ChangeFearState(isMoving);
        SetAnimator(0);
        attackEnabled = false;
        moveEnabled = false;

        Vector2 pos = Camera.main.WorldToScreenPoint(npcValue.UIPoint.position);
        GameManager.GetInstance().CreateEffect(2, npcValue.npcGid, pos.x, pos.y);
        npcValue.isHaveEffect = true;
    }

    public void CancleCure()
    {
        attackEnabled = true;
        moveEnabled = true;
        GameManager.GetInstance().DeleteEffect(npcValue.npcGid);
        npcValue.isHaveEffect = false;
    }

    /// <summary>
    /// Locks the rescuer and marks the rescue state with effect 5; the rescued character's
    /// beRescued calls RescureEnd on it to release the lock.
    /// </summary>
    public void UseRescueSkill()
    {
        this.SetAttackState(false);
        isMoving = false;
        npcValue.ChangeFearState(isMoving);
        SetAnimator(0);
        attackEnabled = false;
        moveEnabled = false;
        npcValue.ChangeRescueState(true);
        Vector2 pos = Camera.main.WorldToScreenPoint(npcValue.UIPoint.position);
        GameManager.GetInstance().CreateEffect(5, npcValue.npcGid, pos.x, pos.y);
        npcValue.isHaveEffect = true;
    }

    public void BeRescuedState(long gid)
    {
        // Must run before beRescued, which looks this gid up in allNpc.
        rescueGid = gid;
    }

    public void RescureEnd()
    {
        attackEnabled = true;
        moveEnabled = true;
        npcValue.ChangeRescueState(false);
        GameManager.GetInstance().DeleteEffect(npcValue.npcGid);
        npcValue.isHaveEffect = false;

    }

    /// <summary>
    /// Revives this character, plays effect 4 and releases the rescuer through RescureEnd; if the
    /// rescuer is gone it logs an error but still clears its own effect.
    /// </summary>
    public void beRescued()
    {
        attackEnabled = true;
        moveEnabled = true;
        npcValue.isDid = false;
        npcValue.playEffect(4);
        if (GameManager.GetInstance().allNpc.ContainsKey(rescueGid))
        {
            GameObject aimGo = GameManager.GetInstance().allNpc[rescueGid];
            NpcControl nowNpcControl = aimGo.GetComponent<NpcControl>();
            nowNpcControl.RescureEnd();
        }
        else
        {
            Debug.LogError(rescueGid + "  is  not exist");
        }
        GameManager.GetInstance().DeleteEffect(npcValue.npcGid);
        npcValue.isHaveEffect = false;
    }

    /// <summary>
    /// Setting isDid reuses the dead-state guards, so FixedUpdate, setMoveDir, setRotateDir,
    /// setAttack and Attack all stop. SetAnimator(0) must run before isDid is set, because
    /// SetAnimator ignores every id except 4 once isDid is true.
    /// </summary>
    public void Vertigo()
    {
        SetAttackState(false);
        isMoving = false;
        SetAnimator(0);
        attackEnabled = false;
        moveEnabled = false; 
        npcValue.isDid =true ;
    }

    /// <summary>
    /// Clears the stun by undoing the flags Vertigo set.
    /// </summary>
    public void VertigoReSet()
    {
        attackEnabled = true;
        moveEnabled = true;
        npcValue.isDid = false;
    }

    /// <summary>
    /// Moves the character to a fixed spot (20, 1.28, 20), updates its map position to match, locks
    /// movement and attack and shows effect 3.
    /// </summary>
    public void TransToRoom()
    {
        GameManager.GetInstance().UpdateMapState(npcValue.npcGid, 20, 20);
        SetAttackState(false);
        isMoving = false;
        attackEnabled = false;
        moveEnabled = false;
        this.transform.position = new Vector3( 20,1.28f,20);

        Vector2 pos = Camera.main.WorldToScreenPoint(npcValue.UIPoint.position);
        GameManager.GetInstance().CreateEffect(3, npcValue.npcGid, pos.x, pos.y);
        npcValue.isHaveEffect = true;
    }

    // 设置在尖叫被周围的角色被禁言
    public void SetScreamState(Transform tr)
    {
        // Only the first call applies the state; further calls do nothing until SetScreamEnd
        // clears it.
        if (!isScreamState)
        {
            isScreamState = true;
            npcValue.SetScreamState();
        }
    }

    //设置尖叫的状态结束
    public void SetScreamEnd()
    {
        SetNormal();
    }

    //尖叫结束后
    private void SetNormal()
    {
        // Clearing the flag lets the next SetScreamState apply again.
        isScreamState = false;
        npcValue.SetNormaleSpeed();
    }
}
#endregion
