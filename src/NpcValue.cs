/*
 * Keeps one arena character's combat numbers and its floating status panel in step. Awake builds
 * the panel under the EffectCanvas object. InitData then fills in HP, keeps one of the three life
 * bars according to game mode and team, and derives max HP, move speed and defense from m_value2
 * and m_value3. ChangeWeaponData later derives attack, range and attack speed from the weapon and
 * part tables. Cards, timed debuffs, weapon parts and the aura scan that Start schedules every 0.5
 * s feed flat totals, and each UpdateReal* method recombines those totals with the base curves.
 * Much of the behaviour branches on StaticData.GameChooseMode and groupId, and other instances
 * read this one's aura lists during their own scans.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using MyGameDefine;

/// <summary>
/// Start looks up CapsuleCollider, Rigidbody and NpcControl on the same object, and the death, hurt
/// and relive paths call into them, so those components must be present next to this one.
/// </summary>
public class NpcValue : MonoBehaviour
{


    #region base info
    [HideInInspector]
    public byte npcType;
    /// <summary>
    /// Key for this character in GameManager's allNpc, roleEffects and DeletePlayer. It is compared
    /// with StaticData.PlayerGid to tell whether this is the local player.
    /// </summary>
    [HideInInspector]
    public long npcGid; //pid
    [HideInInspector]
    public string nameStr;
    /// <summary>
    /// Team index. In modes 1 and 2 it decides friend or foe for auras and which life bar is kept.
    /// In mode 2, groups 0 and 1 get different HP, attack, speed and death handling.
    /// </summary>
    [HideInInspector]
    public byte groupId;

    [HideInInspector]
    public int npcModelId;
    [HideInInspector]
    public int p_eyeId;
    [HideInInspector]
    public int p_eyebrowId;
    [HideInInspector]
    public int p_mouthId;
    [HideInInspector]
    public int p_clothId;
    [HideInInspector]
    public int p_pantsId;
    [HideInInspector]
    public int p_hairId;
    [HideInInspector]
    public int p_shoesId;
    [HideInInspector]
    public int p_dress1Id;
    [HideInInspector]
    public int p_dress2Id;


    #endregion



    #region status

    /// <summary>
    /// Final defense, rebuilt only by UpdateRealDefind. With m_value3 = 2 and no bonuses it is 8*2
    /// * 1.04^2 + 50, which is about 67.3.
    /// </summary>
    [HideInInspector]
    public float m_defend;
    /// <summary>
    /// Attack from the weapon curve before card, debuff and aura additions. It stays 1 until
    /// ChangeWeaponData runs.
    /// </summary>
    float m_attack = 1;

    /// <summary>
    /// Running sums of flat bonuses from cards, timed debuffs and weapon parts. Each UpdateReal*
    /// method adds its argument here, so a bonus is undone by passing its negative, and passing 0
    /// just recomputes.
    /// </summary>
    float m_extraAttack;
    short m_extraHp;
    float m_extraSpeed;
    float m_extraASpeed;
    float m_extraDefend;
    // Part bonuses of the weapon held, taken off again when the weapon changes.
    float m_partDefend;
    float m_partSpeed;
    short m_partHp;

    /// <summary>
    /// Aura bonuses, rebuilt from zero on every CheckAuraEffect pass rather than accumulated.
    /// </summary>
    float m_auraAttack;
    float m_auraSpeed;
    float m_auraDefend;
    float m_auraASpeed;
    /// <summary>
    /// Aura values from the previous pass. The scan compares them with the new ones so it only
    /// recomputes the stats that changed.
    /// </summary>
    float m_lastAuraAttack;
    float m_lastAuraSpeed;
    float m_lastAuraDefend;
    float m_lastAuraASpeed;

    /// <summary>
    /// Attack-speed base taken from the weapon row's aspd plus any part bonuses. ChangeWeaponData
    /// rereads it from the table, which drops earlier part additions.
    /// </summary>
    float m_wpnASpeed = 1;

    /// <summary>
    /// Sum of base, extra and aura attack, doubled for group 0 in mode 2. UpdateRealPower is its
    /// only writer here.
    /// </summary>
    [HideInInspector]
    public float m_RealAttack;


    /// <summary>
    /// Divisor for the life bar fill and the basis for the marker rows. InitData and UpdateRealHp
    /// overwrite the default of 100.
    /// </summary>
    [HideInInspector]
    public short m_RealMaxHp = 100;
    /// <summary>
    /// Set directly by updateStatus, and raised by propAddHp up to the max. UpdateRealHp scales it
    /// whenever the max changes.
    /// </summary>
    [HideInInspector]
    public short m_RealNowHp = 100;
    /// <summary>
    /// HP handed to the first InitData, which ReSetNowHpValue restores. A non-first InitData sets
    /// it to 0, and that turns the restore off.
    /// </summary>
    [HideInInspector]
    short m_initNowHp = 100;

    /// <summary>
    /// Cumulative experience. It keeps growing past the level cap, but the bar is no longer updated
    /// from it.
    /// </summary>
    [HideInInspector]
    public int m_ExpValue;
    /// <summary>
    /// Weapon row type divided by 1000 with integer division, so 2003 gives 2. When it is 0,
    /// UpdateRealASpeed does nothing.
    /// </summary>
    [HideInInspector]
    public byte m_weaponType;

    /// <summary>
    /// Final move speed: the base curve plus bonuses, times 3, at least 3, then multiplied by
    /// speedRate.
    /// </summary>
    [HideInInspector]
    public float m_RealMoveSpeed = 3;
    /// <summary>
    /// Base move curve (1 + m_value2/85)^m_value2, set in InitData.
    /// </summary>
    float m_moveSpeed = 3;
    /// <summary>
    /// Temporary multiplier applied after the floor of 3. SetSpeedRate replaces it, and the
    /// Invoke'd SetNormaleSpeed puts it back to 1.
    /// </summary>
    float speedRate = 1;

    /// <summary>
    /// Attacks per second from UpdateRealASpeed. The two values below are derived from it.
    /// </summary>
    [HideInInspector]
    public float m_AttackSpeed = 1;
    /// <summary>
    /// Seconds between attacks, the reciprocal of m_AttackSpeed.
    /// </summary>
    [HideInInspector]
    public float m_AttckCDTime = 1;
    /// <summary>
    /// Animation speed factor, 0.67 times attack speed but never below 1.
    /// </summary>
    [HideInInspector]
    public float m_animRate = 1;
    /// <summary>
    /// Weapon range scaled by (1 + m_value1/35)^m_value1 and truncated to an int.
    /// </summary>
    [HideInInspector]
    public int m_AttackLength = 1;

    /// <summary>
    /// Starts at 1 and changes only through updateStatus. At 10 or more, the exp bar is held full
    /// and addExp stops computing progress.
    /// </summary>
    [HideInInspector]
    public byte m_Level = 1;
    [HideInInspector]
    public int m_weaponId;
    #endregion

    #region ui

    /// <summary>
    /// Panel instance under EffectCanvas. updateMsgPos moves it to the screen position of UIPoint
    /// every LateUpdate, and Death hides it.
    /// </summary>
    [HideInInspector]
    public GameObject msgGo;
    /// <summary>
    /// Three life bar backgrounds with their fills. InitData destroys two of them in modes 0, 1 and
    /// 2 and keeps the third as ownLifeBar.
    /// </summary>
    GameObject[] lifeBg;
    [HideInInspector]
    public Image reloadBar;
    Image[] lifeBar;
    /// <summary>
    /// The surviving fill. It stays null until InitData picks one, and until then updateHpShow
    /// draws nothing.
    /// </summary>
    Image ownLifeBar;
    Text levelText;
    /// <summary>
    /// Twenty HP markers. Slots 0–9 mark each 100 of max HP above the first 100, and slots 10–19
    /// mark each 1000 above the first 1000.
    /// </summary>
    Transform[] im_lifePer;
    Image expBar;
    /// <summary>
    /// Fills from empty to full over 2 seconds while isRescueState is set.
    /// </summary>
    Image rescureBar;

    /// <summary>
    /// Fear bar and icon. The bar tracks fearTime over 3 seconds, and the icon shows only when the
    /// bar has filled completely.
    /// </summary>
    Image fearBar;
    GameObject fearIcon;
    bool isRescueState;
    /// <summary>
    /// Seconds spent in the rescue state, clamped to 2 in LateUpdate.
    /// </summary>
    float rescueTime;

    /// <summary>
    /// 0 leaves the fear bar alone, 1 fills it and 2 drains it. ChangeFearState sets it only in
    /// mode 2 for group 1.
    /// </summary>
    byte fearState;
    /// <summary>
    /// Clamped to the range 0 to 3. ChangeFearState does not reset it, so a state switch continues
    /// from the current level.
    /// </summary>
    float fearTime;

    /// <summary>
    /// Created in Awake only in mode 2 for group 1, and null otherwise. ChangeFearState checks for
    /// that before using it.
    /// </summary>
    GameObject screamEffect;

    Vector3 screenPos;

    #endregion

    #region  skill data
    /// <summary>
    /// When set in mode 2 and GameManager holds an effect under this gid, updateMsgPos keeps that
    /// effect above the panel.
    /// </summary>
    [HideInInspector]
    public bool isHaveEffect;
    /// <summary>
    /// Card ids as applied. addCardEffect does not check for repeats, so an id can appear twice,
    /// and removeCardEffect removes one occurrence at a time.
    /// </summary>
    [HideInInspector]
    public List<short> npcCardList = new List<short>();
    /// <summary>
    /// Card ids whose tar1 or tar2 is "102". A card with that code in both slots is added twice.
    /// </summary>
    [HideInInspector]
    public List<short> m_attackEffect = new List<short>();

    /// <summary>
    /// Queues of active timed debuffs, one per stat. Each Invoke'd handler removes the head entry,
    /// so entries expire in the order they were added.
    /// </summary>
    List<short> attackDebuffList = new List<short>();
    List<short> speedDebuffList = new List<short>();
    List<short> defindDebuffList = new List<short>();
    List<short> aSpeedDebuffList = new List<short>();

    /// <summary>
    /// Aura card ids this character carries, with no repeats. The isFriendAura and isEnemyAura
    /// flags mirror whether each list is non-empty, and nearby characters read both the lists and
    /// the flags.
    /// </summary>
    [HideInInspector]
    public List<short> friendAuraList = new List<short>();
    [HideInInspector]
    public List<short> enemyAuraList = new List<short>();

    /// <summary>
    /// Scratch list so that each aura card id is counted once per category in a scan, even when
    /// several nearby carriers hold it.
    /// </summary>
    List<short> allAura = new List<short>();

    /// <summary>
    /// World anchor for the panel, damage text and effects. It must be assigned, because
    /// updateMsgPos reads its position every frame.
    /// </summary>
    public Transform UIPoint;
    /// <summary>
    /// Set once a character is dead or downed. It blocks updateStatus, GetHurt, addExp and
    /// propAddHp, and makes Death run only once.
    /// </summary>
    [HideInInspector]
    public bool isDid;

    [HideInInspector]
    public bool isFriendAura;
    [HideInInspector]
    public bool isEnemyAura;
    #endregion

    #region  ECS attribute 

    /// <summary>
    /// Growth inputs for the stat curves. m_value1 drives attack and range, m_value2 drives move
    /// and attack speed, and m_value3 drives HP and defense.
    /// </summary>
    [HideInInspector]
    public float m_value1 = 2;
    [HideInInspector]
    public float m_value2 = 2;
    [HideInInspector]
    public float m_value3 = 2;
    [HideInInspector]
    public float m_value4 = 2;
    #endregion

    CapsuleCollider capsuleCollider;
    Rigidbody rigidBody;
    NpcControl npcCc;
    /// <summary>
    /// Card table read once in Awake. Every card lookup indexes it by MyTools.GetXmlHeadStr of the
    /// id.
    /// </summary>
    TableValue cardData;
    /// <summary>
    /// True for 0.1 seconds after a hit. A hit that lands inside that window does not extend it.
    /// </summary>
    [HideInInspector]
    public bool isDamage;

    [HideInInspector]
    public bool isHideState;

    [HideInInspector]
    public long rescueGid;

    /// <summary>
    /// Runs before any caller can use the panel fields, so InitData, updateStatus and the bar
    /// updates all depend on it having run first.
    /// </summary>
    void Awake()
    {
        cardData = XmlHelper.GetInstance().ReadFile("DataTable_Cards");
        lifeBg = new GameObject[3];
        lifeBar = new Image[3];

        // The scene must contain an object named EffectCanvas, and the prefab must have the child
        // names looked up below.
        GameObject prefab = GameManager.GetInstance().roleMsgPfb;
        msgGo = (GameObject)Instantiate(prefab, GameObject.Find("EffectCanvas").transform);
        msgGo.transform.localScale = Vector3.one;

        lifeBg[0] = msgGo.transform.FindChild("Background1").gameObject;
        lifeBar[0] = lifeBg[0].transform.FindChild("LifeFill1").GetComponent<Image>();
        lifeBg[1] = msgGo.transform.FindChild("Background2").gameObject;
        lifeBar[1] = lifeBg[1].transform.FindChild("LifeFill2").GetComponent<Image>();
        lifeBg[2] = msgGo.transform.FindChild("Background3").gameObject;
        lifeBar[2] = lifeBg[2].transform.FindChild("LifeFill3").GetComponent<Image>();


        reloadBar = msgGo.transform.FindChild("LoadFill").GetComponent<Image>();
        // The reload, exp and rescue bars all start empty.
        reloadBar.fillAmount = 0;

        levelText = msgGo.transform.FindChild("T_level").GetComponent<Text>();

        // Markers are found by the names im_lifePer1 to im_lifePer20 and hidden until UpdateRealHp
        // decides how many to show.
        im_lifePer = new Transform[20];
        for (int i = 0; i < 20; i++)
        {
            im_lifePer[i] = msgGo.transform.FindChild("im_lifePer" + (i + 1));
            im_lifePer[i].gameObject.SetActive(false);
        }

        expBar = msgGo.transform.FindChild("ExpFill").GetComponent<Image>();
        expBar.fillAmount = 0;

        rescureBar = msgGo.transform.FindChild("RescueFill").GetComponent<Image>();
        rescureBar.fillAmount = 0;

        fearBar = msgGo.transform.FindChild("fear_bg").GetComponent<Image>();

        fearIcon = fearBar.transform.FindChild("im_fear").gameObject;
        fearBar.fillAmount = 0;
        fearIcon.SetActive(false);

        // Only group 1 in mode 2 gets the scream effect, which ChangeFearState shows and hides. It
        // is left unparented, so its local position equals its world position.
        if (StaticData.GameChooseMode == 2 && groupId == 1)
        {
            GameObject pfb = Resources.Load("Prefabs/Effect/CFX3_Human_Exclaim",typeof(GameObject)) as GameObject;
            screamEffect = (GameObject)Instantiate(pfb);
            screamEffect.SetActive(false);
        }

    }

    /// <summary>
    /// The components are cached here, so code that uses npcCc, capsuleCollider or rigidBody needs
    /// Start to have run.
    /// </summary>
    void Start()
    {
      
        capsuleCollider = GetComponent<CapsuleCollider>();
        rigidBody = GetComponent<Rigidbody>();
        npcCc = GetComponent<NpcControl>();

        // The aura scan starts at once and repeats every half second, so aura changes reach the
        // stats with up to 0.5 seconds of delay.
        InvokeRepeating("CheckAuraEffect", 0, 0.5f);

    }

    /// <summary>
    /// Runs after movement for the frame, so the panel follows the character's final position.
    /// </summary>
    void LateUpdate()
    {
        
        updateMsgPos();
        if (isRescueState)
        {
            // Example: after 1 second in the rescue state the bar reads 0.5. From 2 seconds on it
            // stays full.
            rescueTime += Time.deltaTime;
            if (rescueTime > 2)
            {
                rescueTime = 2;
            }
            rescureBar.fillAmount = rescueTime / 2;
        }

        if (fearState == 1)
        {
            // Filling takes 3 seconds. The icon turns on once the bar is full and stays on while
            // it is held there.
            fearTime += Time.deltaTime;
            if (fearTime > 3)
            {
                fearTime = 3;
                fearIcon.SetActive(true);
            }
            fearBar.fillAmount = fearTime / 3;
        }
        else if (fearState == 2)
        {
            // Drains three times as fast as it fills, so a full bar empties in 1 second, and the
            // icon turns off once the bar reaches zero.
            fearTime -= Time.deltaTime * 3;
            if (fearTime < 0)
            {
                fearTime = 0;
                fearIcon.SetActive(false);
            }
            fearBar.fillAmount = fearTime / 3;
        }

        


    }

    public void updateMsgPos()
    {
        // WorldToScreenPoint returns pixel coordinates, which are used directly as the panel's
        // position on the canvas.
        screenPos = Camera.main.WorldToScreenPoint(UIPoint.position);
        if (msgGo != null)
        {
            msgGo.transform.position = screenPos;
        }
        if (StaticData.GameChooseMode == 2 && isHaveEffect && GameManager.GetInstance().roleEffects.ContainsKey(npcGid))
        {
            // Screen.height / 10 is integer division, so at a height of 1080 the effect sits 108
            // pixels above the panel.
            GameManager.GetInstance().roleEffects[npcGid].transform.position = screenPos + new Vector3(0, Screen.height / 10, 0);
        }
    }

    /// <summary>
    /// Acts only on a real change, so repeated calls with the same state do not restart the fill.
    /// Each change resets the bar to empty.
    /// </summary>
    public void ChangeRescueState(bool _state)
    {
        if (isRescueState != _state)
        {
            isRescueState = _state;
            rescueTime = 0;
            rescureBar.fillAmount = 0;
        }
    }

    /// <summary>
    /// Only group 1 in mode 2 reacts. true starts draining the bar and hides the scream, and false
    /// starts filling it and shows the scream at this character's position.
    /// </summary>
    public void ChangeFearState(bool _state)
    {
        if (StaticData.GameChooseMode == 2 && groupId == 1)
        {
            if (_state)
            {

                if (fearState != 2)
                {
                    fearState = 2;
                }
                if (screamEffect != null)
                {
                    screamEffect.SetActive(false);
                }
            }
            else
            {
                if (fearState != 1)
                {
                    fearState = 1;
                }

                if (screamEffect != null)
                {
                    screamEffect.transform.localPosition = transform.position ;
                    screamEffect.SetActive(true);
                }
            }
        }
    }




    /// <summary>
    /// Applies an HP and level snapshot. The level-up effect plays only when the level rises, and
    /// the exp bar is forced full from level 10 on.
    /// </summary>
    public void updateStatus(short hp, byte _level)
    {
        if (isDid)
        {
            return;
        }

        m_RealNowHp = hp;
        if (_level > m_Level)
        {
            playEffect(1);
        }
        m_Level = _level;

        levelText.text = m_Level.ToString ();

        if(m_Level >=10)
        {
            expBar.fillAmount = 1;
        }

        // At zero HP, mode 2 downs the character without calling Death: group 0 goes to
        // NpcControl.Vertigo, and group 1 to TransToRoom with animator state 0. Both set isDid, so
        // the panel stays visible. Every other mode calls Death.
        if (m_RealNowHp <= 0)
        {
            if(StaticData.GameChooseMode == 2)
            {
                if(groupId == 0)
                {
                    npcCc.Vertigo();
                    isDid = true;
                }
                else
                {
                    npcCc.TransToRoom();
                    npcCc.SetAnimator(0);
                    isDid = true;
                }

            }
            else
            {
                Death();
            }
            
        }

        updateHpShow();
    }

    /// <summary>
    /// Gives only the visual and speed reaction to a hit. HP is not changed here and arrives
    /// through updateStatus.
    /// </summary>
    public void GetHurt(short damage)
    {
        if (isDid)
        {
            return;
        }
        // In mode 2, group 0 moves at half speed for 0.5 seconds after each hit.
        if(StaticData.GameChooseMode == 2 && groupId == 0)
        {
            SetSpeedRate(0.5f);
            Invoke("SetNormaleSpeed", 0.5f);
        }



        // The damage number is parented under the scene object named MainCanvas and placed at
        // UIPoint's screen position.
        GameObject hurtText = (GameObject)Instantiate(GameManager.GetInstance().damage, GameObject.Find("MainCanvas").transform);
        Vector2 pos = Camera.main.WorldToScreenPoint(UIPoint.position);
        hurtText.transform.position = pos;
        hurtText.GetComponent<Text>().text = damage.ToString();
        playEffect(2);

        npcCc.SetAnimator(3);

        if (!isDamage)
        {
            isDamage = true;
            Invoke("DamageEnd", 0.1f);
        }
    }
    /// <summary>
    /// DamageEnd, DeleteSelf, the debuff handlers and SetNormaleSpeed are called through
    /// string-based Invoke, so renaming any of them breaks those calls without a compile error.
    /// </summary>
    void DamageEnd()
    {
        isDamage = false;
    }


    /// <summary>
    /// isDid makes this run once. The collider becomes a trigger and gravity is turned off so the
    /// body stops blocking others, and the object is removed two seconds later.
    /// </summary>
    public void Death()
    {
        if (!isDid)
        {
            msgGo.SetActive(false);
            isDid = true;
            capsuleCollider.isTrigger = true;
            rigidBody.useGravity = false;
            npcCc.StopAttack();
            npcCc.SetAnimator(4);
            Invoke("DeleteSelf", 2);

            playEffect(5);

            // When the dying character is the local player in mode 0 or 2, the ChooseSkill
            // component on the ChooseCanvas object rerolls its cards.
            if (StaticData.PlayerGid == npcGid)
            {
                ChooseSkill csk = GameObject.Find("ChooseCanvas").GetComponent<ChooseSkill>();

                if (StaticData.GameChooseMode == 0|| StaticData.GameChooseMode == 2)
                {
                    csk.reSetRandCard();
                }
            }
            

        }
    }




    /// <summary>
    /// Deactivates the object first, then asks GameManager to drop this gid.
    /// </summary>
    void DeleteSelf()
    {
        gameObject.SetActive(false);
        GameManager.GetInstance().DeletePlayer(npcGid, false);
    }

    /// <summary>
    /// The bar shows progress inside the current level row. With NeedEXP 100, MaxEXP 200 and 250
    /// total exp, the fill is (250 − 200) / 100 = 0.5. The table is read again on every call.
    /// </summary>
    public void addExp(int exp)
    {
        if (isDid)
        {
            return;
        }

        m_ExpValue += exp;
        if (m_Level >= 10)
        {
            return;
        }

        TableValue expTable = XmlHelper.GetInstance().ReadFile("DataTable_BaseExp");

        string expStr = MyTools.GetXmlHeadStr(m_Level);
        int nextExp = int.Parse(expTable[expStr]["NeedEXP"]);
        int perfectExp = int.Parse(expTable[expStr]["MaxEXP"]);
        float percent = (m_ExpValue - perfectExp) * 1.0f / nextExp;

        expBar.fillAmount = percent;

    }

    /// <summary>
    /// Heals by a flat amount, capped at the current max HP.
    /// </summary>
    public void propAddHp(short hp)
    {
        if (isDid)
        {
            return;
        }

        m_RealNowHp += hp;
        if (m_RealNowHp > m_RealMaxHp)
        {
            m_RealNowHp = m_RealMaxHp;
        }
        updateHpShow();
    }

    /// <summary>
    /// Needs Awake's panel, plus nameStr, npcGid and groupId already set. isFirst keeps the given
    /// HP and remembers it for ReSetNowHpValue. Otherwise max HP comes from the formula and the
    /// character starts full.
    /// </summary>
    public void InitData(bool isFirst, short _nowHp, short _maxHp)
    {
        Text nameText = msgGo.transform.FindChild("T_name").GetComponent<Text>();
        if (nameText != null)
        {
            nameText.text = nameStr;
        }
        else
        {
            Debug.LogError("nameText is null");
        }

        m_RealNowHp = _nowHp;
        m_initNowHp = _nowHp;
        m_RealMaxHp = _maxHp;

        if (!isFirst)
        {
            // Rounds to a multiple of 50. With m_value3 = 2 and no extra HP: 180 * 1.04^2 ≈ 194.7,
            // plus 200, divided by 50 ≈ 7.89, which rounds to 8, so the max is 400.
            int level = Mathf.RoundToInt((((m_value3 * (90) + m_extraHp) * Mathf.Pow((1 + m_value3 / 50), m_value3)) + 200) / 50);
            m_RealMaxHp = (short)(50 * level);
            // In mode 2 the same base becomes 320 for group 1 (×0.8) and 800 for group 0 (×2).
            if (StaticData.GameChooseMode == 2)
            {
                if (groupId == 1)
                {
                    m_RealMaxHp = (short)(m_RealMaxHp * 0.8f);
                }
                else if (groupId == 0)
                {
                    m_RealMaxHp = (short)(m_RealMaxHp * 2);
                }
            }
            m_RealNowHp = m_RealMaxHp;
            m_initNowHp = 0;
        }

        // The local player keeps the third bar and every other character keeps the first in mode
        // 0. In modes 1 and 2, teammates keep the second. Each branch also registers a map marker
        // of kind 1, 2 or 3 in the same pattern. Other modes keep all three bars and leave
        // ownLifeBar null.
        if(StaticData.GameChooseMode ==0)
        {
            if (npcGid == StaticData.PlayerGid)
            {
                ownLifeBar = lifeBar[2];

                Destroy(lifeBg[0]);
                Destroy(lifeBg[1]);
                GameManager.GetInstance().SetMapState(true, 1, npcGid, transform.localPosition.x, transform.localPosition.z);

            }
            else
            {
                ownLifeBar = lifeBar[0];
                Destroy(lifeBg[1]);
                Destroy(lifeBg[2]);
                GameManager.GetInstance().SetMapState(true, 2, npcGid, transform.localPosition.x, transform.localPosition.z);

            }
        }
        else if(StaticData.GameChooseMode ==1 ||StaticData.GameChooseMode ==2)
        {
      
            if (npcGid == StaticData.PlayerGid)
            {
                ownLifeBar = lifeBar[2];

                Destroy(lifeBg[0]);
                Destroy(lifeBg[1]);
                GameManager.GetInstance().SetMapState(true, 1, npcGid, transform.localPosition.x, transform.localPosition.z);

            }
            else if (groupId == StaticData.PlayerGroupId)
            {
                ownLifeBar = lifeBar[1];

                Destroy(lifeBg[0]);
                Destroy(lifeBg[2]);
                GameManager.GetInstance().SetMapState(true, 3, npcGid, transform.localPosition.x, transform.localPosition.z);

            }
            else
            {
                ownLifeBar = lifeBar[0];
                Destroy(lifeBg[1]);
                Destroy(lifeBg[2]);
                GameManager.GetInstance().SetMapState(true, 2, npcGid, transform.localPosition.x, transform.localPosition.z);

            }
        }



        // Recomputes max HP from the formula even on the first call. This can replace _maxHp and
        // scale current HP by the same ratio, so a given 400 that the formula makes 800 doubles
        // the current HP.
        UpdateRealHp(0);
        levelText.text = m_Level.ToString ();
        addExp(0);

        // With m_value2 = 2 the base is about 1.048, so the final speed is about 3.14 before
        // speedRate.
        m_moveSpeed = Mathf.Pow((1 + m_value2 / 85), m_value2);
        UpdateRealSpeed(0);

        UpdateRealDefind(0);



    }

    /// <summary>
    /// Removes the previous weapon's defense, speed and HP part bonuses before applying the new
    /// ones. Without that step, repeated weapon changes would pile bonuses up. Attack and
    /// attack-speed part bonuses need no removal, because both stats are rebuilt from the table.
    /// </summary>
    public void ChangeWeaponData(int _id)
    {
        m_weaponId = _id;
        UpdateRealDefind(-m_partDefend);
        UpdateRealSpeed(-m_partSpeed);
        UpdateRealHp((short)-m_partHp);
        m_partDefend = 0;
        m_partSpeed = 0;
        m_partHp = 0;

        int listId = 0;
        // Ids below 10000 are table rows used directly. Any other id is looked up in
        // role_weaponAll for its row, level, quality and parts.
        if (m_weaponId < 10000)
        {
            listId = m_weaponId;
        }
        else
        {
            listId = StaticData.role_weaponAll[m_weaponId].ListId;
        }


        TableValue weaponData = XmlHelper.GetInstance().ReadFile("DataTable_Weapons");
        // Only the bag and lottery load the parts table otherwise.
        XmlHelper.GetInstance().LoadFile("DataTable_Weapons_Plugs");
        TableValue partData = XmlHelper.GetInstance().ReadFile("DataTable_Weapons_Plugs");

        string idStr = MyTools.GetXmlHeadStr(listId);

        float _atk = int.Parse(weaponData[idStr]["atk"]);
        int _quality = int.Parse(weaponData[idStr]["quality"]);
        int _length = int.Parse(weaponData[idStr]["range"]);
        // With m_value1 = 2 the factor is about 1.118, so a range of 10 becomes 11 after
        // truncation.
        m_AttackLength = (int)(_length * Mathf.Pow((1 + m_value1/35), m_value1));

        
        m_wpnASpeed = float.Parse(weaponData[idStr]["aspd"]);


        int type = int.Parse(weaponData[idStr]["type"]);
        m_weaponType = (byte)(type / 1000);


        if (m_weaponId > 10000)
        {
            // Each weapon level adds 10%, and each quality step above the row's quality doubles
            // attack. For example, 20 at level 3 with one extra quality step gives 20 × 1.3 × 2 =
            // 52.
            _atk = _atk * (1 + 0.1f * StaticData.role_weaponAll[m_weaponId].Level) * Mathf.Pow(2, StaticData.role_weaponAll[m_weaponId].Quality - _quality);

            if (StaticData.role_weaponAll[m_weaponId].PartNum > 0)
            {
                for (int i = 0; i < StaticData.role_weaponAll[m_weaponId].PartNum; i++)
                {
                    // A part gid missing from role_partAll is logged and skipped, and the
                    // remaining parts are still applied.
                    if (StaticData.role_partAll.ContainsKey(StaticData.role_weaponAll[m_weaponId].PartGid[i]))
                    {
                        string partStr = MyTools.GetXmlHeadStr(StaticData.role_partAll[StaticData.role_weaponAll[m_weaponId].PartGid[i]].ListId);

                        // The prop_cls "1001" bonus goes into the local attack value, and "1004"
                        // goes into m_wpnASpeed. Both are rebuilt on the next change, so neither
                        // is recorded for removal.
                        if (partData[partStr]["prop_cls"] == "1001")
                        {
                            int tempAtk = int.Parse(partData[partStr]["prop_value"]);
                            _atk += tempAtk;
                        }
                        else if (partData[partStr]["prop_cls"] == "1002")
                        {
                            int tempDef = int.Parse(partData[partStr]["prop_value"]);
                            // Part bonuses for defense, speed and HP go into the extra totals and
                            // are recorded, so the next weapon change takes them off first.
                            UpdateRealDefind(tempDef);
                            m_partDefend += tempDef;
                        }
                        else if (partData[partStr]["prop_cls"] == "1004")
                        {
                            float tempASpeed = float.Parse(partData[partStr]["prop_value"]);
                            m_wpnASpeed += tempASpeed;
                        }
                        else if (partData[partStr]["prop_cls"] == "1005")
                        {
                            float tempSpeed = float.Parse(partData[partStr]["prop_value"]);
                            UpdateRealSpeed(tempSpeed);
                            m_partSpeed += tempSpeed;
                        }
                        else if (partData[partStr]["prop_cls"] == "1008")
                        {
                            short tempHp = short.Parse(partData[partStr]["prop_value"]);
                            UpdateRealHp(tempHp);
                            m_partHp += tempHp;
                        }
                    }
                    else
                    {
                        Debug.LogError(StaticData.role_weaponAll[m_weaponId].PartGid[i] + " is not exist");
                    }
                }
            }

        }

        // With m_value1 = 2 and attack 20: (20 + 20) × 1.08^2 ≈ 46.7.
        m_attack = (10 * m_value1 + _atk) * Mathf.Pow((1 + m_value1 / 25), m_value1);
        // Recombines with the current extra and aura totals, passing 0 so nothing new is added.
        UpdateRealPower(0);
        UpdateRealASpeed(0);
    }

    /// <summary>
    /// Sums first and doubles afterwards, so in mode 2 group 0's card and aura bonuses are doubled
    /// as well.
    /// </summary>
    void UpdateRealPower(float _num)
    {
        m_extraAttack += _num;
        m_RealAttack = m_attack + m_extraAttack + m_auraAttack;

        if(StaticData.GameChooseMode == 2 && groupId == 0)
        {
            m_RealAttack = m_RealAttack * 2;
        }
    }

    /// <summary>
    /// Current HP moves in proportion to the change in max HP. If the max goes from 400 to 500,
    /// percent is 0.25, so 200 current HP becomes 250. It then redraws the markers and the bar.
    /// </summary>
    void UpdateRealHp(short _num)
    {
        m_extraHp += _num;
        short oldMaxHp = m_RealMaxHp;

        int level = Mathf.RoundToInt((((m_value3 * (90) + m_extraHp) * Mathf.Pow((1 + m_value3 / 50), m_value3)) + 200) / 50);
        m_RealMaxHp = (short)(50 * level);
        if (StaticData.GameChooseMode == 2)
        {
            if (groupId == 1)
            {
                m_RealMaxHp = (short)(m_RealMaxHp * 0.8f);
            }
            else if (groupId == 0)
            {
                m_RealMaxHp = (short)(m_RealMaxHp * 2);
            }
        }
        float percent = (m_RealMaxHp - oldMaxHp) * 1.0f / oldMaxHp;
        m_RealNowHp += (short)(m_RealNowHp * percent);


        // One marker per full 100 above the first 100, capped at 10 by the loop and spaced evenly
        // across 150 units. A max of 400 gives 3 markers at x = −17.5, 20 and 57.5.
        int count = (m_RealMaxHp - 100) / 100;
        for (int i = 0; i < 10; i++)
        {

            if (i < count)
            {
                im_lifePer[i].gameObject.SetActive(true);

                float offset = 150.0f / (count + 1);
                im_lifePer[i].localPosition = new Vector3(offset * (i + 1) - 55, 8, 0);
            }
            else
            {
                im_lifePer[i].gameObject.SetActive(false);
            }
        }

        // One marker per full 1000 above the first 1000. Below 1000 the count is 0 or negative and
        // every marker is hidden. A max of 3000 gives 2 markers at x = −5 and 45.
        count = (m_RealMaxHp - 1000) / 1000;
        for (int i = 10; i < 20; i++)
        {
            if (i < count + 10)
            {
                im_lifePer[i].gameObject.SetActive(true);

                float offset = 150.0f / (count + 1);
                im_lifePer[i].localPosition = new Vector3(offset * (i - 9) - 55, 8, 0);
            }
            else
            {
                im_lifePer[i].gameObject.SetActive(false);
            }
        }

        updateHpShow();
    }

    /// <summary>
    /// Restores the HP remembered by a first InitData. Nothing happens after a non-first InitData,
    /// which stored 0.
    /// </summary>
    public void ReSetNowHpValue()
    {
        if (m_initNowHp != 0)
        {
            m_RealNowHp = m_initNowHp;

            updateHpShow();
        }
        
    }

    /// <summary>
    /// Speed combines the base curve, the flat plus aura bonus damped by 0.95^m_value2, and the
    /// temporary speedRate multiplier, then scales by 3. The floor of 3 comes before speedRate, so
    /// card and aura slows stop at walking speed while the speedRate slow still applies.
    /// </summary>
    void UpdateRealSpeed(float _num)
    {
        m_extraSpeed += _num;

        m_RealMoveSpeed = (m_moveSpeed + (m_extraSpeed + m_auraSpeed) * Mathf.Pow(0.95f, m_value2)) * 3;

        if (StaticData.GameChooseMode == 2 && groupId == 1)
        {
            m_RealMoveSpeed = m_RealMoveSpeed * 1.2f;
        }

        m_RealMoveSpeed = Mathf.Max(3, m_RealMoveSpeed) * speedRate;
    }

    /// <summary>
    /// With m_value3 = 2, every flat point of defense is worth about 1.08 after the 1.04^2 factor,
    /// and 50 is added on top of the product.
    /// </summary>
    void UpdateRealDefind(float _num)
    {
        m_extraDefend += _num;

        m_defend = (8 * m_value3 + m_extraDefend + m_auraDefend) * Mathf.Pow((1 + m_value3 / 55), m_value3) + 50;
    }

    /// <summary>
    /// When the weapon type is 0, the method returns before adding _num, so nothing is stored or
    /// recomputed.
    /// </summary>
    void UpdateRealASpeed(float _num)
    {
        if(m_weaponType ==0)
        {
            return;
        }
        m_extraASpeed += _num;
        // With m_value2 = 2 the base factor is (0.75 + 0.2 + 0.036)^2 ≈ 0.973. A weapon aspd of 1
        // and no bonuses gives about 0.973 attacks per second, an animation rate raised to 1, and
        // a cooldown of about 1.03 seconds.
        m_AttackSpeed = m_wpnASpeed * Mathf.Pow(0.75f +0.1f*m_value2+ m_value2 / 55, m_value2) 
                        + (m_extraASpeed + m_auraASpeed) * Mathf.Pow(0.95f, m_value2);
        if (StaticData.GameChooseMode == 2 && groupId == 0)
        {
            m_AttackSpeed = m_AttackSpeed * 0.5f;
        }
        float offset = 0.67f;
        m_animRate = offset * m_AttackSpeed;
        if(m_animRate < 1)
        {
            m_animRate = 1;
        }

        m_AttckCDTime = 1 / m_AttackSpeed;
    }

    /// <summary>
    /// Fill is current HP over max. For example, 200 of 400 gives 0.5.
    /// </summary>
    void updateHpShow()
    {
        if (ownLifeBar != null)
        {
            ownLifeBar.fillAmount = (m_RealNowHp * 1.0f) / m_RealMaxHp;
        }
    }

    void AddAttackEffect(short _newId)
    {
        m_attackEffect.Add(_newId);
    }

    /// <summary>
    /// Removes one occurrence of the id, or logs an error when it is absent.
    /// </summary>
    void RemoveAttackEffect(short _newId)
    {
        if (m_attackEffect.Contains(_newId))
        {
            m_attackEffect.Remove(_newId);
        }
        else
        {
            Debug.LogError(_newId + " is  not  exist");
        }
    }

    /// <summary>
    /// Reads two effect slots, tar1/ex1/val1 and tar2/ex2/val2. Code "101" adds a permanent flat
    /// stat chosen by ex, "102" registers an attack effect, and "103" and "104" join the enemy or
    /// friend aura list without repeats. An empty slot is skipped. short.Parse throws on a
    /// non-integer value.
    /// </summary>
    public void addCardEffect(short _id)
    {

        npcCardList.Add(_id);

        string idStr = MyTools.GetXmlHeadStr(_id);

        string eff1 = cardData[idStr]["tar1"];
        if (eff1 != string.Empty)
        {

            if (eff1 == "101")
            {
                string per1 = cardData[idStr]["ex1"];
                if (per1 == "1001")
                {
                    short val1 = short.Parse(cardData[idStr]["val1"]);
                    UpdateRealPower(val1);
                }
                else if (per1 == "1005")
                {
                    float val1 = float.Parse(cardData[idStr]["val1"]);
                    UpdateRealSpeed(val1);
                }
                else if (per1 == "1008")
                {
                    short val1 = short.Parse(cardData[idStr]["val1"]);
                    UpdateRealHp(val1);
                }
                else if (per1 == "1002")
                {
                    short val1 = short.Parse(cardData[idStr]["val1"]);
                    UpdateRealDefind(val1);
                }
                else if (per1 == "1004")
                {
                    float val1 = float.Parse(cardData[idStr]["val1"]);
                    UpdateRealASpeed(val1);
                }
            }
            else if (eff1 == "102")
            {
                AddAttackEffect(_id);
            }
            else if (eff1 == "103")
            {
                if (!enemyAuraList.Contains(_id))
                {
                    enemyAuraList.Add(_id);
                    isEnemyAura = true;
                }
                
            }
            else if (eff1 == "104")
            {
                if (!friendAuraList.Contains(_id))
                {
                    friendAuraList.Add(_id);
                    isFriendAura = true;
                }
                
            }
        }

        string eff2 = cardData[idStr]["tar2"];
        if (eff2 != string.Empty)
        {

            if (eff2 == "101")
            {
                string per2 = cardData[idStr]["ex2"];
                if (per2 == "1001")
                {
                    short val2 = short.Parse(cardData[idStr]["val2"]);
                    UpdateRealPower(val2);
                }
                else if (per2 == "1005")
                {
                    float val2 = float.Parse(cardData[idStr]["val2"]);
                    UpdateRealSpeed(val2);
                }
                else if (per2 == "1008")
                {
                    short val2 = short.Parse(cardData[idStr]["val2"]);
                    UpdateRealHp(val2);
                }
                else if (per2 == "1002")
                {
                    short val2 = short.Parse(cardData[idStr]["val2"]);
                    UpdateRealDefind(val2);
                }
                else if (per2 == "1004")
                {
                    float val2 = float.Parse(cardData[idStr]["val2"]);
                    UpdateRealASpeed(val2);
                }
            }
            else if (eff2 == "102")
            {
                AddAttackEffect(_id);
            }
            else if (eff2 == "103")
            {
                if (!enemyAuraList.Contains(_id))
                {
                    enemyAuraList.Add(_id);
                    isEnemyAura = true;
                }

            }
            else if (eff2 == "104")
            {
                if (!friendAuraList.Contains(_id))
                {
                    friendAuraList.Add(_id);
                    isFriendAura = true;
                }

            }
        }
    }

    /// <summary>
    /// Mirrors addCardEffect with negated values. An aura flag clears only when its list becomes
    /// empty.
    /// </summary>
    public void removeCardEffect(short _id)
    {
        npcCardList.Remove(_id);

        string idStr = MyTools.GetXmlHeadStr(_id);

        string eff1 = cardData[idStr]["tar1"];

        if (eff1 != string.Empty)
        {
            if (eff1 == "101")
            {
                string per1 = cardData[idStr]["ex1"];
                if (per1 == "1001")
                {
                    short val1 = short.Parse(cardData[idStr]["val1"]);
                    UpdateRealPower(-val1);
                }
                else if (per1 == "1005")
                {
                    float val1 = float.Parse(cardData[idStr]["val1"]);
                    UpdateRealSpeed(-val1);
                }
                else if (per1 == "1008")
                {
                    short val1 = short.Parse(cardData[idStr]["val1"]);
                    // The negation produces an int, so it is cast back to short for UpdateRealHp.
                    UpdateRealHp((short)(-val1));
                }
                else if (per1 == "1002")
                {
                    short val1 = short.Parse(cardData[idStr]["val1"]);
                    UpdateRealDefind(-val1);
                }
                else if (per1 == "1004")
                {
                    float val1 = float.Parse(cardData[idStr]["val1"]);
                    UpdateRealASpeed(-val1);
                }
            }
            else if (eff1 == "102")
            {
                RemoveAttackEffect(_id);
            }
            else if (eff1 == "103")
            {
                enemyAuraList.Remove(_id);
                if (enemyAuraList.Count == 0)
                {
                    isEnemyAura = false;
                }
            }
            else if (eff1 == "104")
            {
                friendAuraList.Remove(_id);
                if (friendAuraList.Count == 0)
                {
                    isFriendAura = false;
                }
            }
        }

        string eff2 = cardData[idStr]["tar2"];

        if (eff2 != string.Empty)
        {
            if (eff2 == "101")
            {
                string per2 = cardData[idStr]["ex2"];
                if (per2 == "1001")
                {
                    short val2 = short.Parse(cardData[idStr]["val2"]);
                    UpdateRealPower(-val2);
                }
                else if (per2 == "1005")
                {
                    float val2 = float.Parse(cardData[idStr]["val2"]);
                    UpdateRealSpeed(-val2);
                }
                else if (per2 == "1008")
                {
                    short val2 = short.Parse(cardData[idStr]["val2"]);
                    UpdateRealHp((short)(-val2));
                }
                else if (per2 == "1002")
                {
                    short val2 = short.Parse(cardData[idStr]["val2"]);
                    UpdateRealDefind(-val2);
                }
                else if (per2 == "1004")
                {
                    float val2 = float.Parse(cardData[idStr]["val2"]);
                    UpdateRealASpeed(-val2);
                }
            }
            else if (eff2 == "102")
            {
                RemoveAttackEffect(_id);
            }
            else if (eff2 == "103")
            {
                enemyAuraList.Remove(_id);
                if (enemyAuraList.Count == 0)
                {
                    isEnemyAura = false;
                }
            }
            else if (eff2 == "104")
            {
                friendAuraList.Remove(_id);
                if (friendAuraList.Count == 0)
                {
                    isFriendAura = false;
                }
            }
        }
    }




    /// <summary>
    /// Applies a card exactly as addCardEffect does, including adding it to npcCardList.
    /// </summary>
    public void AddInitCards(short _id)
    {
        npcCardList.Add(_id);

        string idStr = MyTools.GetXmlHeadStr(_id);

        string eff1 = cardData[idStr]["tar1"];
        if (eff1 != string.Empty)
        {

            if (eff1 == "101")
            {
                string per1 = cardData[idStr]["ex1"];
                if (per1 == "1001")
                {
                    short val1 = short.Parse(cardData[idStr]["val1"]);
                    UpdateRealPower(val1);
                }
                else if (per1 == "1005")
                {
                    float val1 = float.Parse(cardData[idStr]["val1"]);
                    UpdateRealSpeed(val1);
                }
                else if (per1 == "1008")
                {
                    short val1 = short.Parse(cardData[idStr]["val1"]);
                    UpdateRealHp(val1);
                }
                else if (per1 == "1002")
                {
                    short val1 = short.Parse(cardData[idStr]["val1"]);
                    UpdateRealDefind(val1);
                }
                else if (per1 == "1004")
                {
                    float val1 = float.Parse(cardData[idStr]["val1"]);
                    UpdateRealASpeed(val1);
                }
            }
            else if (eff1 == "102")
            {
                AddAttackEffect(_id);
            }
            else if (eff1 == "103")
            {
                if (!enemyAuraList.Contains(_id))
                {
                    enemyAuraList.Add(_id);
                    isEnemyAura = true;
                }
                    
            }
            else if (eff1 == "104")
            {
                if (!friendAuraList.Contains(_id))
                {
                    friendAuraList.Add(_id);
                    isFriendAura = true;
                }
                    
            }
        }

        string eff2 = cardData[idStr]["tar2"];
        if (eff2 != string.Empty)
        {

            if (eff2 == "101")
            {
                string per2 = cardData[idStr]["ex2"];
                if (per2 == "1001")
                {
                    short val2 = short.Parse(cardData[idStr]["val2"]);
                    UpdateRealPower(val2);
                }
                else if (per2 == "1005")
                {
                    float val2 = float.Parse(cardData[idStr]["val2"]);
                    UpdateRealSpeed(val2);
                }
                else if (per2 == "1008")
                {
                    short val2 = short.Parse(cardData[idStr]["val2"]);
                    UpdateRealHp(val2);
                }
                else if (per2 == "1002")
                {
                    short val2 = short.Parse(cardData[idStr]["val2"]);
                    UpdateRealDefind(val2);
                }
                else if (per2 == "1004")
                {
                    float val2 = float.Parse(cardData[idStr]["val2"]);
                    UpdateRealASpeed(val2);
                }
            }
            else if (eff2 == "102")
            {
                AddAttackEffect(_id);
            }
            else if (eff2 == "103")
            {
                if (!enemyAuraList.Contains(_id))
                {
                    enemyAuraList.Add(_id);
                    isEnemyAura = true;
                }

            }
            else if (eff2 == "104")
            {
                if (!friendAuraList.Contains(_id))
                {
                    friendAuraList.Add(_id);
                    isFriendAura = true;
                }

            }
        }
    }



    /// <summary>
    /// Reads only the ex1/val1/time1 slot of each card. The value is applied with the sign the
    /// table gives it, queued, and undone after time1 seconds. Repeated ids in _list stack
    /// independently, and an unmatched ex1 code is ignored.
    /// </summary>
    public void GetDeBuff(List<short> _list)
    {
        short _cardId = 0;

        for(int i=0;i< _list.Count;i++)
        {
            _cardId = _list[i];
            string idStr = MyTools.GetXmlHeadStr(_cardId);

            string eff1 = cardData[idStr]["ex1"];
            if (eff1 == "1001")
            {
                short negVal = short.Parse(cardData[idStr]["val1"]);
                short negTime = short.Parse(cardData[idStr]["time1"]);
                UpdateRealPower(negVal);
                attackDebuffList.Add(_cardId);
                Invoke("AttackDebuff", negTime);
            }
            else if (eff1 == "1005")
            {
                float negVal = float.Parse(cardData[idStr]["val1"]);
                short negTime = short.Parse(cardData[idStr]["time1"]);
                UpdateRealSpeed(negVal);
                speedDebuffList.Add(_cardId);
                Invoke("SpeedDebuff", negTime);
            }
            else if (eff1 == "1002")
            {
                short negVal = short.Parse(cardData[idStr]["val1"]);
                short negTime = short.Parse(cardData[idStr]["time1"]);
                UpdateRealDefind(negVal);
                defindDebuffList.Add(_cardId);
                Invoke("DefindDebuff", negTime);
            }
            else if (eff1 == "1004")
            {
                float negVal = float.Parse(cardData[idStr]["val1"]);
                short negTime = short.Parse(cardData[idStr]["time1"]);
                UpdateRealASpeed(negVal);
                aSpeedDebuffList.Add(_cardId);
                Invoke("ASpeedDebuff", negTime);
            }
        }
    }

    /// <summary>
    /// Undoes the oldest queued attack debuff by rereading val1 from the table and subtracting it.
    /// </summary>
    void AttackDebuff()
    {
        short _id = attackDebuffList[0];
        string idStr = MyTools.GetXmlHeadStr(_id);
        short negVal = short.Parse(cardData[idStr]["val1"]);
        UpdateRealPower(-negVal);
        attackDebuffList.RemoveAt(0);
    }

    /// <summary>
    /// Undoes the oldest queued speed debuff.
    /// </summary>
    void SpeedDebuff()
    {
        short _id = speedDebuffList[0];
        string idStr = MyTools.GetXmlHeadStr(_id);
        float negVal = float.Parse(cardData[idStr]["val1"]);
        UpdateRealSpeed(-negVal);
        speedDebuffList.RemoveAt(0);
    }

    /// <summary>
    /// Undoes the oldest queued defense debuff.
    /// </summary>
    void DefindDebuff()
    {
        short _id = defindDebuffList[0];
        string idStr = MyTools.GetXmlHeadStr(_id);
        short negVal = short.Parse(cardData[idStr]["val1"]);
        UpdateRealDefind(-negVal);
        defindDebuffList.RemoveAt(0);
    }

    /// <summary>
    /// Undoes the oldest queued attack-speed debuff. It goes through UpdateRealASpeed, so it has no
    /// effect while the weapon type is 0.
    /// </summary>
    void ASpeedDebuff()
    {
        short _id = aSpeedDebuffList[0];
        string idStr = MyTools.GetXmlHeadStr(_id);
        float negVal = float.Parse(cardData[idStr]["val1"]);
        UpdateRealASpeed(-negVal);
        aSpeedDebuffList.RemoveAt(0);
    }


    /// <summary>
    /// Rebuilds all aura bonuses from nothing. Mode 0 takes friend auras only from this character's
    /// own list, and enemy auras from any other character within 4 units. Modes 1 and 2 take friend
    /// auras from same-group characters within 4 units, including this one, and enemy auras from
    /// other groups within 4 units. In other modes the totals stay zero.
    /// </summary>
    void CheckAuraEffect()
    {
        m_lastAuraAttack = m_auraAttack;
        m_lastAuraSpeed = m_auraSpeed;
        m_lastAuraDefend = m_auraDefend;
        m_lastAuraASpeed = m_auraASpeed;

        m_auraAttack = 0;
        m_auraSpeed = 0;
        m_auraDefend = 0;
        m_auraASpeed = 0;

        if (StaticData.GameChooseMode == 0)
        {
            if (isFriendAura)
            {
                foreach (short curId in friendAuraList)
                {
                    if (allAura.Contains(curId))
                    {
                        continue;
                    }
                    else
                    {
                        allAura.Add(curId);
                    }

                    // Both slots of the card count. The aura totals receive val1 and val2 by their
                    // ex codes, whatever the tar codes say.
                    string idStr = MyTools.GetXmlHeadStr(curId);

                    string eff2 = cardData[idStr]["ex2"];

                    if (eff2 != string.Empty)
                    {
                        if (eff2 == "1001")
                        {

                            short val2 = short.Parse(cardData[idStr]["val2"]);
                            m_auraAttack += val2;
                        }
                        else if (eff2 == "1005")
                        {
                            float val2 = float.Parse(cardData[idStr]["val2"]);
                            m_auraSpeed += val2;
                        }
                        else if (eff2 == "1002")
                        {
                            short val2 = short.Parse(cardData[idStr]["val2"]);
                            m_auraDefend += val2;
                        }
                        else if (eff2 == "1004")
                        {
                            float val2 = float.Parse(cardData[idStr]["val2"]);
                            m_auraASpeed += val2;
                        }
                    }

                    string eff1 = cardData[idStr]["ex1"];

                    if (eff1 != string.Empty)
                    {
                        if (eff1 == "1001")
                        {

                            short val1 = short.Parse(cardData[idStr]["val1"]);
                            m_auraAttack += val1;
                        }
                        else if (eff1 == "1005")
                        {
                            float val1 = float.Parse(cardData[idStr]["val1"]);
                            m_auraSpeed += val1;
                        }
                        else if (eff1 == "1002")
                        {
                            short val1 = short.Parse(cardData[idStr]["val1"]);
                            m_auraDefend += val1;
                        }
                        else if (eff1 == "1004")
                        {
                            float val1 = float.Parse(cardData[idStr]["val1"]);
                            m_auraASpeed += val1;
                        }
                    }

                }
            }

            // Cleared between categories, so the same card id can count once as a friend aura and
            // once as an enemy aura.
            allAura.Clear();

            foreach (KeyValuePair<long, GameObject> element in GameManager.GetInstance().allNpc)
            {
                // Distance is measured in world units from object centres, and the limit is
                // strict.
                if (Vector3.Distance(element.Value.transform.position, transform.position) < 4)
                {
                    // Entries in allNpc without an NpcValue are skipped.
                    NpcValue tempNv = element.Value.GetComponent<NpcValue>();
                    if (tempNv != null)
                    {
                        if (tempNv.npcGid != npcGid)
                        {
                            if (tempNv.isEnemyAura)
                            {
                                foreach (short curId in tempNv.enemyAuraList)
                                {
                                    if (allAura.Contains(curId))
                                    {
                                        continue;
                                    }
                                    else
                                    {
                                        allAura.Add(curId);
                                    }

                                    string idStr = MyTools.GetXmlHeadStr(curId);

                                    string eff2 = cardData[idStr]["ex2"];

                                    if (eff2 != string.Empty)
                                    {
                                        if (eff2 == "1001")
                                        {

                                            short val2 = short.Parse(cardData[idStr]["val2"]);
                                            m_auraAttack += val2;
                                        }
                                        else if (eff2 == "1005")
                                        {
                                            float val2 = float.Parse(cardData[idStr]["val2"]);
                                            m_auraSpeed += val2;
                                        }
                                        else if (eff2 == "1002")
                                        {
                                            short val2 = short.Parse(cardData[idStr]["val2"]);
                                            m_auraDefend += val2;
                                        }
                                        else if (eff2 == "1004")
                                        {
                                            float val2 = float.Parse(cardData[idStr]["val2"]);
                                            m_auraASpeed += val2;
                                        }
                                    }

                                    string eff1 = cardData[idStr]["ex1"];

                                    if (eff1 != string.Empty)
                                    {
                                        if (eff1 == "1001")
                                        {

                                            short val1 = short.Parse(cardData[idStr]["val1"]);
                                            m_auraAttack += val1;
                                        }
                                        else if (eff1 == "1005")
                                        {
                                            float val1 = float.Parse(cardData[idStr]["val1"]);
                                            m_auraSpeed += val1;
                                        }
                                        else if (eff1 == "1002")
                                        {
                                            short val1 = short.Parse(cardData[idStr]["val1"]);
                                            m_auraDefend += val1;
                                        }
                                        else if (eff1 == "1004")
                                        {
                                            float val1 = float.Parse(cardData[idStr]["val1"]);
                                            m_auraASpeed += val1;
                                        }
                                    }





                                }



                            }



                        }
                    }
                }
            }
        }
        else if (StaticData.GameChooseMode == 1 || StaticData.GameChooseMode == 2)
        {
            foreach (KeyValuePair<long, GameObject> element in GameManager.GetInstance().allNpc)
            {
                if (Vector3.Distance(element.Value.transform.position, transform.position) < 4)
                {
                    NpcValue tempNv = element.Value.GetComponent<NpcValue>();
                    if (tempNv != null)
                    {
                        if (tempNv.groupId == groupId)
                        {
                            if (tempNv.isFriendAura)
                            {
                                foreach (short curId in tempNv.friendAuraList)
                                {
                                    if (allAura.Contains(curId))
                                    {
                                        continue;
                                    }
                                    else
                                    {
                                        allAura.Add(curId);
                                    }

                                    string idStr = MyTools.GetXmlHeadStr(curId);

                                    string eff2 = cardData[idStr]["ex2"];

                                    if (eff2 != string.Empty)
                                    {
                                        if (eff2 == "1001")
                                        {
                                            short val2 = short.Parse(cardData[idStr]["val2"]);
                                            m_auraAttack += val2;

                                        }
                                        else if (eff2 == "1005")
                                        {
                                            float val2 = float.Parse(cardData[idStr]["val2"]);
                                            m_auraSpeed += val2;
                                        }
                                        else if (eff2 == "1002")
                                        {
                                            short val2 = short.Parse(cardData[idStr]["val2"]);
                                            m_auraDefend += val2;
                                        }
                                        else if (eff2 == "1004")
                                        {
                                            float val2 = float.Parse(cardData[idStr]["val2"]);
                                            m_auraASpeed += val2;
                                        }
                                    }

                                    string eff1 = cardData[idStr]["ex1"];

                                    if (eff1 != string.Empty)
                                    {
                                        if (eff1 == "1001")
                                        {
                                            short val1 = short.Parse(cardData[idStr]["val1"]);
                                            m_auraAttack += val1;

                                        }
                                        else if (eff1 == "1005")
                                        {
                                            float val1 = float.Parse(cardData[idStr]["val1"]);
                                            m_auraSpeed += val1;
                                        }
                                        else if (eff1 == "1002")
                                        {
                                            short val1 = short.Parse(cardData[idStr]["val1"]);
                                            m_auraDefend += val1;
                                        }
                                        else if (eff1 == "1004")
                                        {
                                            float val1 = float.Parse(cardData[idStr]["val1"]);
                                            m_auraASpeed += val1;
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
            }

            allAura.Clear();

            foreach (KeyValuePair<long, GameObject> element in GameManager.GetInstance().allNpc)
            {
                if (Vector3.Distance(element.Value.transform.position, transform.position) < 4)
                {
                    NpcValue tempNv = element.Value.GetComponent<NpcValue>();
                    if (tempNv != null)
                    {
                        if (tempNv.groupId != groupId)
                        {
                            if (tempNv.isEnemyAura)
                            {
                                foreach (short curId in tempNv.enemyAuraList)
                                {
                                    if (allAura.Contains(curId))
                                    {
                                        continue;
                                    }
                                    else
                                    {
                                        allAura.Add(curId);
                                    }

                                    string idStr = MyTools.GetXmlHeadStr(curId);

                                    string eff2 = cardData[idStr]["ex2"];

                                    if (eff2 != string.Empty)
                                    {
                                        if (eff2 == "1001")
                                        {

                                            short val2 = short.Parse(cardData[idStr]["val2"]);
                                            // Enemy aura values are added as in mode 0; their
                                            // sign comes from the table value.
                                            m_auraAttack += val2;

                                        }
                                        else if (eff2 == "1005")
                                        {
                                            float val2 = float.Parse(cardData[idStr]["val2"]);
                                            m_auraSpeed += val2;
                                        }
                                        else if (eff2 == "1002")
                                        {
                                            short val2 = short.Parse(cardData[idStr]["val2"]);
                                            m_auraDefend += val2;
                                        }
                                        else if (eff2 == "1004")
                                        {
                                            float val2 = float.Parse(cardData[idStr]["val2"]);
                                            m_auraASpeed += val2;
                                        }
                                    }

                                    string eff1 = cardData[idStr]["ex1"];

                                    if (eff1 != string.Empty)
                                    {
                                        if (eff1 == "1001")
                                        {
                                            short val1 = short.Parse(cardData[idStr]["val1"]);
                                            m_auraAttack += val1;

                                        }
                                        else if (eff1 == "1005")
                                        {
                                            float val1 = float.Parse(cardData[idStr]["val1"]);
                                            m_auraSpeed += val1;
                                        }
                                        else if (eff1 == "1002")
                                        {
                                            short val1 = short.Parse(cardData[idStr]["val1"]);
                                            m_auraDefend += val1;
                                        }
                                        else if (eff1 == "1004")
                                        {
                                            float val1 = float.Parse(cardData[idStr]["val1"]);
                                            m_auraASpeed += val1;
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
            }
        }


        // Left empty, ready for the next pass.
        allAura.Clear();


        // Only the stats whose aura total changed are recomputed. Passing 0 means no flat bonus is
        // added.
        if (m_lastAuraAttack != m_auraAttack)
        {
            UpdateRealPower(0);
        }

        if (m_lastAuraSpeed != m_auraSpeed)
        {
            UpdateRealSpeed(0);
        }

        if (m_lastAuraDefend != m_auraDefend)
        {
            UpdateRealDefind(0);
        }

        if (m_lastAuraASpeed != m_auraASpeed)
        {
            UpdateRealASpeed(0);
        }
    }



    /// <summary>
    /// 1 attaches the level-up effect for 2 seconds. 3 attaches the heal effect for 1 second. 4
    /// places the relive effect unparented at this position at height 0 for 1 second.
    /// </summary>
    public void playEffect(int _id)
    {
        switch(_id)
        {
            case 1:
                GameObject effectGo = (GameObject)Instantiate(GameManager.GetInstance().levelUpEffect);
                effectGo.transform.SetParent(transform);
                effectGo.transform.localPosition = Vector3.zero;
                effectGo.transform.localScale = Vector3.one;
                Destroy(effectGo, 2);
                break;
            case 2:
                
                break;
            case 3:
                GameObject effectGo3 = (GameObject)Instantiate(GameManager.GetInstance().hpAddEffect);
                effectGo3.transform.SetParent(transform);
                effectGo3.transform.localPosition = Vector3.zero;
                effectGo3.transform.localScale = Vector3.one;
                Destroy(effectGo3, 1);
                break;
            case 4:
                GameObject effectGo4 = (GameObject)Instantiate(GameManager.GetInstance().reliveEffect);
                effectGo4.transform.localPosition = new Vector3(transform.localPosition.x,0,transform.localPosition.z) ;
                effectGo4.transform.localScale = Vector3.one;
                Destroy(effectGo4, 1);
                break;
            case 5:
                break;
        }
    }

    /// <summary>
    /// Removes from this character the held cards that _id supersedes. In the 9001–9015 triples, a
    /// higher id removes the lower ones. The ids 9101–9103 exclude each other, and so do 9501–9506.
    /// It does not add _id itself.
    /// </summary>
    public void CheckCard(short _id)
    {
        switch (_id)
        {
            case 9002:
                GetChangeId(9001);
                break;
            case 9003:
                GetChangeId(9001);
                GetChangeId(9002);
                break;
            case 9005:
                GetChangeId(9004);
                break;
            case 9006:
                GetChangeId(9004);
                GetChangeId(9005);
                break;
            case 9008:
                GetChangeId(9007);
                break;
            case 9009:
                GetChangeId(9007);
                GetChangeId(9008);
                break;
            case 9011:
                GetChangeId(9010);
                break;
            case 9012:
                GetChangeId(9010);
                GetChangeId(9011);
                break;
            case 9014:
                GetChangeId(9013);
                break;
            case 9015:
                GetChangeId(9013);
                GetChangeId(9014);
                break;
            case 9101:
                GetChangeId(9102);
                GetChangeId(9103);
                break;
            case 9102:
                GetChangeId(9101);
                GetChangeId(9103);
                break;
            case 9103:
                GetChangeId(9101);
                GetChangeId(9102);
                break;
            case 9501:
                GetChangeId(9502);
                GetChangeId(9503);
                GetChangeId(9504);
                GetChangeId(9505);
                GetChangeId(9506);
                break;
            case 9502:
                GetChangeId(9503);
                GetChangeId(9504);
                GetChangeId(9505);
                GetChangeId(9506);
                GetChangeId(9501);
                break;
            case 9503:
                GetChangeId(9502);
                GetChangeId(9504);
                GetChangeId(9505);
                GetChangeId(9506);
                GetChangeId(9501);
                break;
            case 9504:
                GetChangeId(9502);
                GetChangeId(9503);
                GetChangeId(9505);
                GetChangeId(9506);
                GetChangeId(9501);
                break;
            case 9505:
                GetChangeId(9502);
                GetChangeId(9503);
                GetChangeId(9504);
                GetChangeId(9506);
                GetChangeId(9501);
                break;
            case 9506:
                GetChangeId(9502);
                GetChangeId(9503);
                GetChangeId(9504);
                GetChangeId(9505);
                GetChangeId(9501);
                break;
        }
    }

    /// <summary>
    /// Removes a card only if it is held, so removeCardEffect's missing-id log is not triggered.
    /// Only one copy is removed.
    /// </summary>
    void GetChangeId(short _id)
    {
        if (npcCardList.Contains(_id))
        {
            removeCardEffect(_id);
        }
    }

    /// <summary>
    /// Group 0 comes back at full HP with its vertigo reset and double speed for 1 second. Other
    /// groups come back at half HP and go through NpcControl.beRescued.
    /// </summary>
    public void Relive()
    {
        if(groupId == 0)
        {
            m_RealNowHp = m_RealMaxHp;
            updateHpShow();

            npcCc.VertigoReSet();
            SetSpeedRate(2);
            Invoke("SetNormaleSpeed", 1);
        }
        else
        {
            m_RealNowHp = (short)(m_RealMaxHp/2);
            updateHpShow();

            npcCc.beRescued();
        }


        
    }

    /// <summary>
    /// Called by name from Invoke in GetHurt and Relive.
    /// </summary>
    public void SetNormaleSpeed()
    {
        SetSpeedRate(1);
    }

    /// <summary>
    /// Sets the speed multiplier to 1.5, with no timer to reset it.
    /// </summary>
    public void SetScreamState()
    {
        SetSpeedRate(1.5f);
    }


    /// <summary>
    /// Replaces the multiplier rather than multiplying it. It is applied after the floor of 3, so a
    /// base of 3.14 at rate 0.5 gives 1.57.
    /// </summary>
    public void SetSpeedRate(float _r)
    {
        speedRate = _r;
        UpdateRealSpeed(0);
    }



}
