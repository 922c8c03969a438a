/*
 * Keeps the client-side state of a match in one lazily created instance and applies server
 * messages to it: stored role records by gid, spawned role objects, pickup props and one overlay
 * effect per role. Most public methods look the target up in allNpc by gid, get its NpcValue or
 * NpcControl component and pass the update on, logging an error when the entry or component is
 * missing. UI, camera and pool helpers are found by scene object name with GameObject.Find on
 * first use and cached in private fields, so those named objects must exist by then. rolesData
 * outlives the spawned objects: CreatePlayer fills it on a first spawn, DeletePlayer and the
 * end-of-match pass write progress back into it, and ReliveNpc rebuilds a role from it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using UnityEngine.UI;

/// <summary>
/// Declares no base class, so the engine never calls Start here; GetInstance runs it, and all scene
/// access goes through static GameObject calls.
/// </summary>
public class GameManager {
	/// <summary>
	/// 玩家数据列表
	/// </summary>
	public Dictionary<long, RoleData> rolesData = new Dictionary<long, RoleData>();
	
	/// <summary>
	/// Holds at most one effect object per gid, because CreateEffect destroys and removes the
	/// previous one before adding the new one.
	/// </summary>
	public Dictionary<long, GameObject> roleEffects=new Dictionary<long, GameObject>();

	/// <summary>
	/// Prefab that CreatePlayer instantiates on every call, loaded by Start from Prefabs/role/npc.
	/// </summary>
	private GameObject player;
	/// <summary>
	/// Both arrays get five entries in Start, in the order bow, pistol, sword, gun, grenade.
	/// </summary>
	public GameObject[] femaleModel;
	public GameObject[] maleModel;
	/// <summary>
	/// This field and the prefab fields below are loaded once by Start from fixed Resources paths;
	/// a missing asset leaves the field null because of the as-cast.
	/// </summary>
	public GameObject knife;
	public GameObject spear;
	public GameObject roleMsgPfb;
	public GameObject damage;
	public GameObject levelUpEffect;
	public GameObject hpAddEffect;
	public GameObject reliveEffect;
	public GameObject deadEffect;

	/// <summary>
	/// Components found by name on first use and kept; cameraFollow is the exception and is looked
	/// up again on every local player spawn.
	/// </summary>
	private CameraFollow cameraFollow;
	private HideSkillCc hideSkillCc;
	private CureSkillCc cureSkillCc;
	private RescueSkillCc rescueSkillCc;
	private GameEndMng gameEndMng;
	private ShowOwnMsg showOwnMsg;
	private ChooseSkill chooseSkill;
	private MiniMapShow miniMapShow;
	private KillMsgUI killMsgUI;

	/// <summary>
	/// Image effect on the main camera, switched by SetHideEffect.
	/// </summary>
	private Grayscale grayScale;

	/// <summary>
	/// Pickups on the ground keyed by prop id; CreateProp skips or rejects ids already present, and
	/// DeleteProp removes them.
	/// </summary>
	public Dictionary<int, PropValue> allProp;
	/// <summary>
	/// Spawned role objects keyed by gid; CreatePlayer destroys any existing object for a gid
	/// before adding, so there is one object per gid.
	/// </summary>
	public Dictionary<long, GameObject> allNpc;
	private GameNet gameNet;
	/// <summary>
	/// Pool that hands out prop and projectile objects by key name; found on the PoolManager object
	/// on first use.
	/// </summary>
	private TestpoolMng poolMng;

	/// <summary>
	/// Created and started on the first GetInstance call; nothing in this class resets it.
	/// </summary>
	private static GameManager ms_Ptr = null;

	//单例   获取唯一管理器
	public static GameManager GetInstance() {
		// The first call constructs the instance and runs Start straight away, so every caller
		// gets loaded prefabs and allocated collections.
		if (ms_Ptr == null) {
			ms_Ptr = new GameManager();
			ms_Ptr.Start();
		}
		return ms_Ptr;
	}

	/// <summary>
	/// 初始化管理器  加载预制
	/// </summary>
	private void Start() {
		rolesData.Clear();
		maleModel = new GameObject[5];
		femaleModel = new GameObject[5];
		// Resources.Load paths are relative to a Resources folder; the as-cast gives null for a
		// missing asset or one that is not a GameObject.
		player = Resources.Load("Prefabs/role/npc", typeof(GameObject)) as GameObject;
		maleModel[0] = Resources.Load("Prefabs/role/male_action_bow_001", typeof(GameObject)) as GameObject;
		maleModel[1] = Resources.Load("Prefabs/role/male_action_pistol_001", typeof(GameObject)) as GameObject;
		maleModel[2] = Resources.Load("Prefabs/role/male_action_sword_001", typeof(GameObject)) as GameObject;
		maleModel[3] = Resources.Load("Prefabs/role/male_action_gun_001", typeof(GameObject)) as GameObject;
		maleModel[4] = Resources.Load("Prefabs/role/male_action_grenade_001", typeof(GameObject)) as GameObject;
		femaleModel[0] = Resources.Load("Prefabs/role/female_action_bow_001", typeof(GameObject)) as GameObject;
		femaleModel[1] = Resources.Load("Prefabs/role/female_action_pistol_001", typeof(GameObject)) as GameObject;
		femaleModel[2] = Resources.Load("Prefabs/role/female_action_sword_001", typeof(GameObject)) as GameObject;
		femaleModel[3] = Resources.Load("Prefabs/role/female_action_gun_001", typeof(GameObject)) as GameObject;
		femaleModel[4] = Resources.Load("Prefabs/role/female_action_grenade_001", typeof(GameObject)) as GameObject;
		knife = Resources.Load("Prefabs/weapon/Knife", typeof(GameObject)) as GameObject;
		spear = Resources.Load("Prefabs/weapon/Spear", typeof(GameObject)) as GameObject;
		roleMsgPfb = Resources.Load("Prefabs/UI/RoleMsgPfb", typeof(GameObject)) as GameObject;
		damage = Resources.Load("Prefabs/UI/Damage", typeof(GameObject)) as GameObject;
		levelUpEffect = Resources.Load("Prefabs/Effect/CFX3_Player_Levelup", typeof(GameObject)) as GameObject;
		hpAddEffect = Resources.Load("Prefabs/Effect/hpRegenerationsOnce", typeof(GameObject)) as GameObject;
		reliveEffect = Resources.Load("Prefabs/Effect/CFX3_Player_Reborn", typeof(GameObject)) as GameObject;
		deadEffect = Resources.Load("Prefabs/Effect/CFX3_Player_Death", typeof(GameObject)) as GameObject;
		// allNpc and allProp are allocated here, not at their declaration, so they exist only
		// after Start has run through GetInstance.
		allNpc = new Dictionary<long, GameObject>();
		allProp = new Dictionary<int, PropValue>();
		// Loads the three data tables that XmlHelper later serves by name; SetKillExp reads
		// DataTable_BaseExp from it.
		XmlHelper.GetInstance().LoadFile("DataTable_Cards");
		XmlHelper.GetInstance().LoadFile("DataTable_BaseExp");
		XmlHelper.GetInstance().LoadFile("DataTable_Weapons");
	}

	/// <summary>
	/// 创建角色
	/// </summary>
	public void CreatePlayer(bool isFirst, byte _type, int _modelId, long _gid, string str, Vector2 _pos, float _pDir,
	short maxHp, short nowHp, int _exp, byte _level, byte moveState, byte groupId, float _v1, float _v2, float _v3, float _v4,
	int _wpnGid, int _wpnListId,
	int p_eyeId,
	int p_eyebrowId,
	int p_mouthId,
	int p_clothId,
	int p_pantsId,
	int p_hairId,
	int p_shoesId,
	int p_dress1Id,
	int p_dress2Id) {
		// Weapon fallback: a zero _wpnGid takes _wpnListId, and if that is also zero the default
		// 1001 is used; e.g. (0, 2003) gives 2003, (0, 0) gives 1001, and a non-zero _wpnGid is
		// kept.
		if (_wpnGid == 0) {					   
			if (_wpnListId != 0) {
				_wpnGid = _wpnListId;
			} else {
				_wpnGid=1001;
			}
		}
		// Only a first spawn writes a fresh RoleData; a respawn from ReliveNpc passes false and
		// keeps the stored record, including its card list.
		if (isFirst) {
			if (rolesData.ContainsKey(_gid)) {
				rolesData.Remove(_gid);
			}
			RoleData roleData = new RoleData();
			roleData.Init(_type, _modelId, str, _exp, _level, groupId, _v1, _v2, _v3, _v4, _wpnGid,
				p_eyeId,
			p_eyebrowId,
			p_mouthId,
			p_clothId,
			p_pantsId,
			p_hairId,
			p_shoesId,
			p_dress1Id,
			p_dress2Id
			);
			rolesData.Add(_gid, roleData);
		}
		// Any object already present for this gid is torn down first, with its msgGo, so the Add
		// at the end never meets a duplicate key.
		if (allNpc.ContainsKey(_gid) ) {
			// The reset happens whenever any existing role is respawned in mode 1, not only the
			// local player.
			if (StaticData.GameChooseMode == 1) {   //重置 刷新选牌 clear掉旧的选择数据
				if (chooseSkill == null) {
					chooseSkill = GameObject.Find("ChooseCanvas").GetComponent<ChooseSkill>();
				}
				chooseSkill.reSetChoose();
			}
			GameObject remove = allNpc[_gid];
			NpcValue ov = remove.GetComponent<NpcValue>();
			GameObject.Destroy(ov.msgGo);
			GameObject.Destroy(remove);
			allNpc.Remove(_gid);
		}
		// The 2D server position becomes x and z at a fixed height of 1.2, and _pDir is a yaw in
		// degrees about the up axis.
		GameObject go = GameObject.Instantiate(player, new Vector3(_pos.x, 1.2f, _pos.y), Quaternion.Euler(Vector3.up * _pDir)) as GameObject;
		NpcValue nv = go.GetComponent<NpcValue>();
		nv.npcType = _type;
		nv.npcModelId = _modelId;
		nv.npcGid = _gid;
		nv.groupId = groupId;
		nv.nameStr = str;
		nv.m_ExpValue = _exp;
		nv.m_Level = _level;
		nv.m_value1 = _v1;
		nv.m_value2 = _v2;
		nv.m_value3 = _v3;
		nv.m_value4 = _v4;
		nv.p_eyeId = p_eyeId;
		nv.p_eyebrowId = p_eyebrowId;
		nv.p_mouthId = p_mouthId;
		nv.p_clothId = p_clothId;
		nv.p_pantsId = p_pantsId;
		nv.p_hairId = p_hairId;
		nv.p_shoesId = p_shoesId;
		nv.p_dress1Id = p_dress1Id;
		nv.p_dress2Id = p_dress2Id;
		// InitData runs after all fields above are set, so it can read them; isFirst and both hp
		// values are passed along.
		nv.InitData(isFirst, nowHp, maxHp);
		NpcControl nc = go.GetComponent<NpcControl>();
		if (nc != null) {
			// setMoveDir takes radians, so the degree heading is converted; e.g. 90 becomes about
			// 1.571.
			if (moveState == 1) {//如果正在移动  就改变方向
				nc.setMoveDir(_pDir * Mathf.Deg2Rad);
			}
			nc.changeWeapon(_wpnGid);//设置外观
		}
		// Local player only: stores group and alive state in StaticData, refreshes the own HUD and
		// weapon stick, and points the camera and observer target at the new object.
		if (_gid == StaticData.PlayerGid) {
			StaticData.PlayerGroupId = groupId;
			StaticData.PlayerAliveSatate = true;
			if (showOwnMsg == null) {
				showOwnMsg = GameObject.Find("MainCanvas").GetComponent<ShowOwnMsg>();
			}
			showOwnMsg.ResetOwnMsgShow();
			showOwnMsg.UpdateWpnStick(_wpnGid);

			cameraFollow = GameObject.Find("Main Camera").GetComponent<CameraFollow>();
			cameraFollow.ReSetCamera(go);
			showOwnMsg.SetOpnToSelf(go);
			// Mode 1 shows a card cost of twice the level, e.g. level 3 shows 6; mode 2 shows
			// special skill set 1 for group 0 and set 2 for any other group.
			if (StaticData.GameChooseMode == 1) {
				if (chooseSkill == null) {
					chooseSkill = GameObject.Find("ChooseCanvas").GetComponent<ChooseSkill>();
				}
				chooseSkill.UpdateCostShow(_level * 2);
			} else if (StaticData.GameChooseMode == 2) {
				if (groupId == 0) {
					SetSpecicalSkillShow(true, 1, 0);
				} else {
					SetSpecicalSkillShow(true, 2, 0);
				}
			}
			if (gameNet == null) {
				gameNet = GameObject.Find("Main Camera").GetComponent<GameNet>();
			}
			gameNet.SetRoleState();
		} else {
			// For other roles the prefab's child named Canvas is switched off.
			GameObject ovs = go.transform.FindChild("Canvas").gameObject;
			ovs.SetActive(false);
		}
		
		// Added only after all set-up above, taking the place of any entry removed earlier.
		allNpc.Add(_gid, go);
	}

	/// <summary>
	/// 服务器传过来的 角色消息  纠正误差
	/// </summary>
	public void SetNpcMove(long _gid, float _x, float _y) {
		// The minimap tip is updated even when the gid has no spawned object.
		UpdateMapState(_gid, _x, _y);
		if (allNpc.ContainsKey(_gid)) {
			if (allNpc[_gid] != null) {
				NpcControl nc = allNpc[_gid].GetComponent<NpcControl>();
				if (nc != null) {
					// Only a target position is handed to NpcControl; this method does not move
					// the transform itself.
					nc.setAimPos(new Vector2(_x, _y));//更新坐标	
				} else {
					Debug.LogError(_gid + " nc is null");
				}
			} else {
				Debug.LogError(_gid + "  go is null");
			}
		} else {
			
			// Unknown gids are ignored without logging, unlike a null object or missing component.
			return;
		}
	}

	/// <summary>
	/// 服务器传过来的 开始攻击的消息
	/// </summary>
	public void SetGastAttack(long _gid, short _angle) {
		// Like SetNpcMove, an unknown gid returns silently; the angle goes to setAttack as
		// received.
		if (allNpc.ContainsKey(_gid)) {
			if (allNpc[_gid] != null) {
				NpcControl nc = allNpc[_gid].GetComponent<NpcControl>();
				if (nc != null) {
					nc.setAttack(_angle);
				} else {
					Debug.LogError(_gid + " nc is null");
				}
			} else {
				Debug.LogError(_gid + "  go is null");
			}
		} else {
			
			return;
		}
	}

	/// <summary>
	/// 服务器传过来的 角色状态×更新 主要是改方向  扣血
	/// </summary>
	public void SetNpcStatus(long _gid, short _hp, byte _level) {
		if (allNpc.ContainsKey(_gid)) {
			if (allNpc[_gid] != null) {
				NpcValue nc = allNpc[_gid].GetComponent<NpcValue>();
				if (nc != null) {
					nc.updateStatus(_hp, _level);
					// In mode 1 the local card cost follows the new level at twice its value, as
					// in CreatePlayer.
					if (StaticData.GameChooseMode == 1 && _gid == StaticData.PlayerGid) {
						if (chooseSkill == null) {
							chooseSkill = GameObject.Find("ChooseCanvas").GetComponent<ChooseSkill>();
						}
						chooseSkill.UpdateCostShow(_level * 2);
					}
				} else {
					Debug.LogError(_gid + " nv is null");
				}
			} else {
				Debug.LogError(_gid + "  go is null");
			}
		} else {
			
			return;
		}
	}

	/// <summary>
	/// 服务器传过来的 表示某角色扣血了
	/// </summary>
	public void SetDamage(long _gid, short da, long _agid) {
		// Applies the damage to the target, and when the attacker is also spawned and has attack
		// effects, passes those to the target as debuffs.
		if (allNpc.ContainsKey(_gid)) {
			if (allNpc[_gid] != null) {
				NpcValue nc = allNpc[_gid].GetComponent<NpcValue>();
				if (nc != null) {
					nc.GetHurt(da);
					if (allNpc.ContainsKey(_agid)) {
						NpcValue attack = allNpc[_agid].GetComponent<NpcValue>();
						if (attack != null && attack.m_attackEffect.Count > 0) {
							nc.GetDeBuff(attack.m_attackEffect);
						}
					}
				} else {
					Debug.LogError(_gid + " nv is null");
				}
			} else {
				Debug.LogError(_gid + "  go is null");
			}
		} else {
			Debug.LogError(_gid + "  is  not exist");
			return;
		}
		// Mode 2 gives the attacker a tenth of the damage as experience when the target is in
		// group 0, using integer division; e.g. 125 damage gives 12, and anything under 10 gives
		// 0.
		if (StaticData.GameChooseMode == 2) {
			NpcValue nv = allNpc[_gid].GetComponent<NpcValue>();
			if (nv.groupId == 0 && allNpc.ContainsKey(_agid)) {
				GameObject go = allNpc[_agid];
				NpcValue pv = go.GetComponent<NpcValue>();
				pv.addExp(da / 10);
			}
		}
	}

	/// <summary>
	/// Shows the kill message in every mode; experience and death handling below run only in mode
	/// 2.
	/// </summary>
	public void SetKillExp(long _deadGid, long _killerGid) {
		if (killMsgUI == null) {
			killMsgUI = GameObject.Find("EffectCanvas").GetComponent<KillMsgUI>();
		}
		if (killMsgUI != null) {
			killMsgUI.ShowKillMsg(_deadGid, _killerGid);
		}
		if (StaticData.GameChooseMode == 2) {
			if (!allNpc.ContainsKey(_deadGid)) {
				Debug.LogError(_deadGid + "  is  not exist");
				return;
			}
			// A kill of the first gid in StaticData.group1Gid turns into experience for the
			// killer: a tenth of MaxEXP for the victim's level, kept within 50 to 2000; e.g.
			// MaxEXP 800 gives 80, 300 gives 50 and 30000 gives 2000.
			if (_deadGid == StaticData.group1Gid[0]) {					 //敌方运镖死亡 转化为经验  
				NpcValue nv = allNpc[_deadGid].GetComponent<NpcValue>();
				if (nv != null) {
					byte level = nv.m_Level;
					TableValue tb = XmlHelper.GetInstance().ReadFile("DataTable_BaseExp");
					// The row key comes from MyTools.GetXmlHeadStr for the level, and int.Parse
					// throws if the MaxEXP cell is not an integer.
					int exp = int.Parse(tb[MyTools.GetXmlHeadStr(level)]["MaxEXP"]);
					int addExp = Mathf.Min(2000, Mathf.Max(50, (int)(exp * 0.1f)));
					if (!allNpc.ContainsKey(_killerGid)) {
						Debug.LogError(_killerGid + "  is  not exist");
						return;
					}
					NpcValue kNc = allNpc[_killerGid].GetComponent<NpcValue>();
					if (kNc != null) {
						kNc.addExp(addExp);
					} else {
						Debug.LogError(_killerGid + " nv is null");
					}
				} else {
					Debug.LogError(_deadGid + " nv is null");
				}
			} else {	//死亡的 是玩家 或者保镖  因为得到的经验为0  只是记录在死亡数上了
				// Any other dead role loses its overlay effect first, then isDid is cleared before
				// Death runs on it.
				DeleteEffect(_deadGid);
				NpcValue nv = allNpc[_deadGid].GetComponent<NpcValue>();
				if (nv != null) {
					nv.isDid = false;
					nv.Death();
				}
			}
		}
	}

	/// <summary>
	/// 或服务器传过来的 删除掉角色 _state true可以从记录数据中删除该玩家  false 需要刷新 记录玩家数据
	/// </summary>
	public void DeletePlayer(long _gid, bool _state) {
		// The minimap tip is switched off first, even when the gid is not spawned.
		SetMapState(false, 0, _gid, 0, 0);//小地图 变黑
		if (allNpc.ContainsKey(_gid)) {
			GameObject remove = allNpc[_gid];
			NpcValue ov = remove.GetComponent<NpcValue>();
			// _state true drops the stored record; false keeps it and copies level, experience,
			// weapon and cards back so ReliveNpc can rebuild the role later.
			if (_state) {//逃跑
				if (rolesData.ContainsKey(_gid)) {
					Debug.Log(_gid + " leave  scene");
					rolesData.Remove(_gid);
				}
			} else {
				if (_gid == StaticData.PlayerGid && StaticData.GameChooseMode == 1) {
					if (chooseSkill == null) {
						chooseSkill = GameObject.Find("ChooseCanvas").GetComponent<ChooseSkill>();
					}
					chooseSkill.reSetChoose();
				}
				RoleData rd = rolesData[_gid];
				rd.UpdateData(ov.m_Level, ov.m_ExpValue, ov.m_weaponId, ov.npcCardList);
			}
			// msgGo is destroyed on its own next to the role object, as in CreatePlayer and
			// DestroyAllGo.
			GameObject.Destroy(ov.msgGo);
			GameObject.Destroy(remove);
			allNpc.Remove(_gid);
		} else {
			Debug.LogError("remove  " + _gid + " is not exist");
		}
	}

	/// <summary>
	/// 设置摇杆状态
	/// </summary>
	public void setJoyState(bool _state) {
		// Does nothing if MainCanvas has no ShowOwnMsg component.
		if (showOwnMsg == null) {
			showOwnMsg = GameObject.Find("MainCanvas").GetComponent<ShowOwnMsg>();
		}
		if (showOwnMsg != null) {
			showOwnMsg.SetJoyState(_state);
		}
	}

	/// <summary>
	/// 创建一批道具
	/// </summary>
	public void CreateProp(int _num, int[] _id, byte[] _type, byte[] _value, int[] _x, int[] _y) {
		// Reads the i-th entry of each array for i below _num, so every array needs at least _num
		// items; ids already in allProp are skipped.
		for (int i = 0; i < _num; i++) {
			if (allProp.ContainsKey(_id[i])) {
				continue;
			}
			// Without a PoolManager object this item is skipped and the lookup is tried again for
			// the next one; the SetPropState call below still runs.
			if (poolMng == null) {
				GameObject poolMngsObj = GameObject.Find("PoolManager");
				if (poolMngsObj != null) {
					poolMng = poolMngsObj.GetComponent<TestpoolMng>();
				} else {
					continue;
				}
			}
			// Type 0 takes a power object from the pool at height 0.2, type 1 a blood object at
			// 0.15; any other type creates nothing and is not recorded.
			if (_type[i] == 0) {
				GameObject go = poolMng.GetObj("power");
				go.transform.position = new Vector3(_x[i], 0.2f, _y[i]);
				PropValue prop = go.GetComponent<PropValue>();
				prop.propType = _type[i];
				prop.propId = _id[i];
				prop.propValue = _value[i];
				allProp.Add(_id[i], prop);
			} else if (_type[i] == 1) {
				GameObject go = poolMng.GetObj("blood");
				go.transform.position = new Vector3(_x[i], 0.15f, _y[i]);
				PropValue prop = go.GetComponent<PropValue>();
				prop.propType = _type[i];
				prop.propId = _id[i];
				prop.propValue = _value[i];
				allProp.Add(_id[i], prop);
			}
		}
		// SetPropState is called once after the whole batch, not per item.
		if (gameNet == null) {
			gameNet = GameObject.Find("Main Camera").GetComponent<GameNet>();
		}
		if (gameNet != null) {
			gameNet.SetPropState();
		}
	}

	/// <summary>
	/// 创建一个道具
	/// </summary>
	public void CreateProp(int _id, byte _type, byte _value, int _x, int _y) {

		// Unlike the batch form, a duplicate id is logged as an error, and no SetPropState call
		// follows.
		if (allProp.ContainsKey(_id)) {
			Debug.LogError(_id + " prop is exist");
			return;
		}
		if (poolMng == null) {
			poolMng = GameObject.Find("PoolManager").GetComponent<TestpoolMng>();
		}
		if (_type == 0) {
			GameObject go = poolMng.GetObj("power");
			go.transform.position = new Vector3(_x, 0.2f, _y);
			PropValue prop = go.GetComponent<PropValue>();
			prop.propType = _type;
			prop.propId = _id;
			prop.propValue = _value;
			allProp.Add(_id, prop);
		} else if (_type == 1) {
			GameObject go = poolMng.GetObj("blood");
			go.transform.position = new Vector3(_x, 0.15f, _y);
			PropValue prop = go.GetComponent<PropValue>();
			prop.propType = _type;
			prop.propId = _id;
			prop.propValue = _value;
			allProp.Add(_id, prop);
		}
	}

	/// <summary>
	/// 客户端反应 删除掉一个道具
	/// </summary>
	public void DeleteProp(int _id, byte _type, byte _value, long otherGid) {
		// Effects apply only when the collector is spawned; the prop itself is released and
		// removed below whenever its id is known.
		if (allNpc.ContainsKey(otherGid)) {
			GameObject go = allNpc[otherGid];
			NpcValue nv = go.GetComponent<NpcValue>();
			// Type 0 adds _value as experience and type 1 heals by _value; the pickup sound plays
			// only for the local player.
			if (_type == 0) {//得到中召唤能量
				if (otherGid == StaticData.PlayerGid) {
					AudioControl.GetInstance().playWhichAudio(go, "adv_item_exp");
				}
				nv.addExp(_value);
			} else if (_type == 1) {//得到扣血道具
				if (otherGid == StaticData.PlayerGid) {
					AudioControl.GetInstance().playWhichAudio(go,"adv_item_hp");
				}
				nv.propAddHp(_value);
			}
			if (allProp.ContainsKey(_id)) {
				if (allProp[_id] != null) {
					// The pickup effect plays at the collector's transform before the prop is
					// released below.
					allProp[_id].playEffect(nv.transform);
				}
			}
		}

		if (allProp.ContainsKey(_id)) {
			allProp[_id].DeleteSelf();
			allProp.Remove(_id);
		}
	}

	/// <summary>
	/// 创建一个图片大小的子弹 并设置速度 发射方向
	/// </summary>
	public void CreateBullet(int _id,Transform go, int _al   ,long _gid,byte _groupId,float _power,float _v4  ) {
		if (poolMng == null) {
			poolMng = GameObject.Find("PoolManager").GetComponent<TestpoolMng>();
		}
		// Ids other than 0, 1 and 4 create nothing.
		switch (_id) {
			case 0:
			float speed = 15f;
			GameObject arrow = poolMng.GetObj("bow");
			arrow.transform.localPosition = go.position;
			arrow.transform.localRotation = go.rotation;
			Rigidbody rigArrow = arrow.GetComponent<Rigidbody>();
			rigArrow.velocity = go.forward * speed;
			ArrowAttack arrowAttack = arrow.GetComponent<ArrowAttack>();
			arrowAttack.InitData(_gid, _groupId, _power, _v4, _al);
				// _al is an int but speed is a float, so the delay is a float division; 45 over 15
				// gives 3 seconds.
				arrowAttack.DelayDeleteSelf(_al/speed);
			break;
			case 1://pistol
				float speedPistol = 20f;
				GameObject pistol = poolMng.GetObj("pistol");
				pistol.transform.localPosition = go.position;
				pistol.transform.localRotation = go.rotation;
				Rigidbody rigPistol = pistol.GetComponent<Rigidbody>();
				rigPistol.velocity = go.forward * speedPistol;
				PistolAttack pistolAttack = pistol.GetComponent<PistolAttack>();
				pistolAttack.InitData(_gid, _groupId, _power, _v4, _al);
				// Same timing rule at speed 20; e.g. _al 30 gives 1.5 seconds.
				pistolAttack.DelayDeleteSelf(_al / speedPistol);
			break;
			case 4:
			float speedBomb = 10f;
				// Upward speed grows with range as (_al / 10) * 0.5 * 50, e.g. _al 8 gives 20,
				// while horizontal speed stays 10; the release is fixed at 2 seconds whatever the
				// range.
				float tan = (_al / speedBomb) * 0.5f * 50f;
				GameObject bomb = poolMng.GetObj("bomb");
				bomb.transform.localPosition = go.position;
				bomb.transform.localRotation = go.rotation;
				Vector3 dic = go.forward * speedBomb;
				Rigidbody rigBomb = bomb.GetComponent<Rigidbody>();
				// Only x and z of the forward velocity are kept, so any tilt of go is replaced by
				// the computed upward speed.
				rigBomb.velocity = new Vector3(dic.x, tan, dic.z);
				BombAttack bombAttack = bomb.GetComponent<BombAttack>();
				bombAttack.InitData(_gid, _groupId, _power, _v4, _al);
				bombAttack.DelayDeleteSelf(2f);
			break;
		}
	}

	/// <summary>
	/// 创建角色自身发出特效  
	/// </summary>
	public void CreateBullet(int _id, Transform go,  float _al) {
		if (poolMng == null) {
			poolMng = GameObject.Find("PoolManager").GetComponent<TestpoolMng>();
		}
		// Only id 3 does anything: a gun effect copies go's local, not world, position and
		// rotation, gets its range, and is released after 1 second.
		switch (_id) {
			case 3:
			GameObject gun = poolMng.GetObj("gun");
			gun.transform.localPosition = go.localPosition;
			gun.transform.localRotation = go.localRotation;
			psMove ps= gun.GetComponent<psMove>();
			ps.SetRange(_al);
			ps.DelayDeleteSelf(1f);
			break;
		}
	}

	/// <summary>
	/// Loads Prefabs/Effect/word followed by the type number on every call, e.g. type 2 loads
	/// word2, places it under EffectCanvas at (_x, _y, 0), and records it as the gid's only effect.
	/// </summary>
	public void CreateEffect(byte _type,long _gid,float _x,float _y) {
		if (roleEffects.ContainsKey(_gid)) {//移除旧特效
			GameObject.Destroy(roleEffects[_gid]);
			roleEffects.Remove(_gid);
		}

		GameObject go = null;
		GameObject effectObj = null;
		string str = "Prefabs/Effect/word" + _type.ToString();
		effectObj = Resources.Load(str, typeof(GameObject)) as GameObject;
		go = GameObject.Instantiate(effectObj, GameObject.Find("EffectCanvas").transform) as GameObject;
		go.transform.position = new Vector3(_x, _y, 0);
		roleEffects.Add(_gid, go);
	}

	/// <summary>
	/// Does nothing for gids with no effect; SetKillExp calls it before a death.
	/// </summary>
	public void DeleteEffect(long _gid) {
		if (roleEffects.ContainsKey(_gid)) {
			GameObject.Destroy(roleEffects[_gid]);
			roleEffects.Remove(_gid);
		}
	}
	/// <summary>
	/// 结算界面  隐藏
	/// </summary>
	public void HideEndLayer() {
		// Closes the layer only if EndCanvas carries a GameEndMng.
		if (gameEndMng == null) {
			gameEndMng = GameObject.Find("EndCanvas").GetComponent<GameEndMng>();
		}
		if (gameEndMng != null) {
			gameEndMng.CloseLayer();
		}
	}

	/// <summary>
	///  结算界面  显示
	/// </summary>
	public void ShowEndLayer(short p_time, int p_exp, int p_coin, short p_reliveTime) {
		// Passes time, experience, coins and relive time straight to the relive layer.
		if (gameEndMng == null) {
			gameEndMng = GameObject.Find("EndCanvas").GetComponent<GameEndMng>();
		}
		if (gameEndMng != null) {
			gameEndMng.ShowReliveLayer(p_time, p_exp, p_coin, p_reliveTime);
		}
	}

	/// <summary>
	/// 获取每个人结算信息  显示和刷新角色数据 能量 卡牌  武器
	/// </summary>
	/// <param name="_id">0赢 1输 </param>
	public void GetEndScore(byte _id, long _mvpGid, byte _num, long[] _roleGid, byte[] _score, byte[] _kill, byte[] _dead
	, byte[] _group
	, int[] _score2
	) {
		// Role progress is copied into rolesData before the scores reach the end screen, so the
		// stored records match the final state.
		UpdateEndRoleData();
		if (gameEndMng == null) {
			gameEndMng = GameObject.Find("EndCanvas").GetComponent<GameEndMng>();
		}
		gameEndMng.getEndScore(_id, _mvpGid, _num, _roleGid, _score, _kill, _dead, _group, _score2);
	}

	/// <summary>
	/// 更新角色数据
	/// </summary>
	private void UpdateEndRoleData() {
		// Walks every spawned role and copies level, experience, weapon and cards into its
		// RoleData; roles with no record are logged and skipped.
		Dictionary<long, GameObject>.Enumerator enumerator = allNpc.GetEnumerator();
		long gid = 0;
		while (enumerator.MoveNext()) {
			gid = enumerator.Current.Key;
			NpcValue nv = enumerator.Current.Value.GetComponent<NpcValue>();
			if (rolesData.ContainsKey(gid)) {   
				RoleData rd = rolesData[gid];
				rd.UpdateData(nv.m_Level, nv.m_ExpValue, nv.m_weaponId, nv.npcCardList);
			} else {
				Debug.LogError("gid is null");
			}
		}
	}

	/// <summary>
	/// 横版 个人结算界面
	/// </summary>
	public void ShowSingleEndLayer(byte _rank, byte _kill, int _socre, short _coin) {
		// Turns the joystick off, stops the local role's movement and attack and disables its
		// NpcControl, then shows the end layer.
		setJoyState(false);
		if (allNpc.ContainsKey(StaticData.PlayerGid)) {//隐藏角色 本角色 
			NpcControl npcControl = allNpc[StaticData.PlayerGid].GetComponent<NpcControl>();
			npcControl.stopMove();
			npcControl.StopAttack();
			npcControl.enabled = false;
		}
		if (gameEndMng == null) {
			gameEndMng = GameObject.Find("EndCanvas").GetComponent<GameEndMng>();
		}
		gameEndMng.ShowEndLayer1(_rank, _kill, _socre, _coin);
	}

	/// <summary>
	/// 获取选牌列表
	/// </summary>
	public void GetCardChoose(short _id1, short _id2, short _id3) {
		// Card offers are dropped while the local player is not alive.
		if (!StaticData.PlayerAliveSatate) {
			return;
		}
		if (chooseSkill == null) {
			chooseSkill = GameObject.Find("ChooseCanvas").GetComponent<ChooseSkill>();
		}
		chooseSkill.getCardId(_id1, _id2, _id3);
	}

	/// <summary>
	/// 获取武器选牌列表
	/// </summary>
	public void GetWpnChoose(int _id1, int _id2, int _id3, int _id4) {
		// Weapon offers go to the in-game chooser while alive, and to the end screen otherwise.
		if (StaticData.PlayerAliveSatate) {
			if (chooseSkill == null) {
				chooseSkill = GameObject.Find("ChooseCanvas").GetComponent<ChooseSkill>();
			}
			chooseSkill.getWpnId(_id1, _id2, _id3, _id4);
		} else {
			if (gameEndMng == null) {
				gameEndMng = GameObject.Find("EndCanvas").GetComponent<GameEndMng>();
			}
			gameEndMng.ShowWpnChoose(_id1, _id2, _id3, _id4);
		}
	}

	/// <summary>
	/// 卡牌选择结果
	/// </summary>
	public void SetCardChooseRe(byte _state, short _id, long _gid) {
		// The local chooser always hears the result for the local player; the card effect is added
		// to the role only on state 0.
		if (_gid == StaticData.PlayerGid) {
			if (chooseSkill == null) {
				chooseSkill = GameObject.Find("ChooseCanvas").GetComponent<ChooseSkill>();
			}
			chooseSkill.setCradState(_state, _id);
		}
		if (_state == 0) {//成功
			if (allNpc.ContainsKey(_gid)) {
				GameObject go = allNpc[_gid];
				if (go != null) {
					NpcValue nv = go.GetComponent<NpcValue>();
					if (nv != null) {
						nv.addCardEffect(_id);
					} else {
						Debug.LogError(_gid + " nc is null");
					}
				} else {
					Debug.LogError(_gid + "  go is null");
				}
			} else {
				Debug.LogError(_gid + "   is not exist");
			}
		} else {
			Debug.LogError(_id + "  card choose faild  gid=" + _gid);
		}
	}

	/// <summary>
	/// 删除某个选牌
	/// </summary>
	public void SetCardDeleteRe(byte _state, short _id, long _gid) {
		// Mirror of SetCardChooseRe: on state 0 the card effect is removed from the role.
		if (_gid == StaticData.PlayerGid) {
			if (chooseSkill == null) {
				chooseSkill = GameObject.Find("ChooseCanvas").GetComponent<ChooseSkill>();
			}
			chooseSkill.deleteCard(_state, _id);
		}
		if (_state == 0) {//成功
			if (allNpc.ContainsKey(_gid)) {
				GameObject go = allNpc[_gid];
				if (go != null) {
					NpcValue nv = go.GetComponent<NpcValue>();
					if (nv != null) {
						nv.removeCardEffect(_id);
					} else {
						Debug.LogError(_gid + " nc is null");
					}
				} else {
					Debug.LogError(_gid + "  go is null");
				}
			} else {
				Debug.LogError(_gid + "   is not exist");
			}
		} else {
			Debug.LogError(_id + "  card choose faild  gid=" + _gid);
		}
	}

	/// <summary>
	/// 设置卡牌效果
	/// </summary>
	public void SetCardHave(long _gid, short _cardId) {
		// ReliveNpc calls this once per stored card to reapply cards after a respawn.
		if (_gid == StaticData.PlayerGid) {
			if (chooseSkill == null) {
				chooseSkill = GameObject.Find("ChooseCanvas").GetComponent<ChooseSkill>();
			}
			chooseSkill.updateCard(_cardId);
		}
		GameObject go = allNpc[_gid];
		if (go != null) {
			NpcValue nv = go.GetComponent<NpcValue>();
			if (nv != null) {
				nv.AddInitCards(_cardId);
				nv.ReSetNowHpValue();//修正除以 0 的问题
			} else {
				Debug.LogError(_gid + " nc is null");
			}
		} else {
			Debug.LogError(_gid + "  go is null");
		}
	}

	/// <summary>
	/// 下方选择武器界面 结果
	/// </summary>
	public void setWeaponRe(byte _state, long _gid, int _wpnId) {
		// On success while alive, the weapon id is stored in rolesData, shown as slot 0 in the
		// local chooser and applied to the role's look; while dead only the end-screen chooser is
		// closed.
		if (_state == 0) {//成功     改变武器  网络交互
			if (StaticData.PlayerAliveSatate) {
				if (!allNpc.ContainsKey(_gid)) {
					Debug.LogError(_gid + "  is  not exist");
					return;
				}
				rolesData[_gid].p_wpnId = _wpnId;
				if (StaticData.PlayerGid == _gid) {				//切换UI显示  第一个武器 默认
					if (chooseSkill == null) {
						chooseSkill = GameObject.Find("ChooseCanvas").GetComponent<ChooseSkill>();
					}
					chooseSkill.setWpnState(0, _wpnId);
				}
				GameObject go = allNpc[_gid];
				if (go != null) {
					NpcControl nc = go.GetComponent<NpcControl>();
					if (nc != null) {
						nc.changeWeapon(_wpnId);
					} else {
						Debug.LogError(_gid + " nc is null");
					}
				} else {
					Debug.LogError(_gid + "  go is null");
				}
			} else {
				if (gameEndMng == null) {
					gameEndMng = GameObject.Find("EndCanvas").GetComponent<GameEndMng>();
				}
				gameEndMng.HideWpnChoose();
			}

			// The own weapon stick is updated whether the player is alive or not.
			if (StaticData.PlayerGid == _gid) {//更新自身状态
				if (showOwnMsg == null) {
					showOwnMsg = GameObject.Find("MainCanvas").GetComponent<ShowOwnMsg>();
				}
				if (showOwnMsg != null) {
					showOwnMsg.UpdateWpnStick(_wpnId);
				}
			}
		} else {
			Debug.Log(_state + ": " + _gid + " 切换武器失败 " + _wpnId);
		}
	}

	/// <summary>
	/// 销毁所有的角色 仅客户端
	/// </summary>
	public void DestroyAllGo() {
		// GameObject.Destroy takes effect at the end of the frame, so the loop leaves the
		// dictionary untouched until Clear runs; rolesData and allProp are kept.
		Dictionary<long, GameObject>.Enumerator enumerator = allNpc.GetEnumerator();
		while (enumerator.MoveNext()) {
			NpcValue ov = enumerator.Current.Value.GetComponent<NpcValue>();
			GameObject.Destroy(ov.msgGo);
			GameObject.Destroy(enumerator.Current.Value);
		}

		allNpc.Clear();
	}

	/// <summary>
	/// 清空数据
	/// </summary>
	public void ClearAll() {
		// Only references are dropped; objects held by allNpc and allProp are not destroyed here.
		allNpc.Clear();
		allProp.Clear();
		rolesData.Clear();
	}

	/// <summary>
	/// 进入准备界面
	/// </summary>
	public void EnterReady() {
		// Clears all records, then sends a select-player message carrying StaticData.role_now as
		// one byte.
		GetInstance().ClearAll();
		Msg msg = SendMsgMng.Get().GetMsg((int)MsgType.TypeMsgCGSelectPlayer);
		msg.BeginPack();
		msg.PackByte(StaticData.role_now);
		msg.EndPack();
		msg.Send();
	}

	/// <summary>
	/// 进入场景返回
	/// </summary>
	public void EnterSceneRet(byte _re, int _roomId) {
		// Result 4 starts the game: any leftover LoadMatchCanvas is destroyed and the end manager
		// is flagged as started; any other code is only logged.
		if (_re == 4) {//开始游戏
			Debug.Log("开始游戏");
			GameObject go=GameObject.Find("LoadMatchCanvas");
			if (go != null) {//匹配失败的  习性销毁匹配场景
				GameObject.Destroy(go);
			}
			if (gameEndMng == null) {
				gameEndMng = GameObject.Find("EndCanvas").GetComponent<GameEndMng>();
			}
			gameEndMng.isGameStart = true;
		} else {						//人数异常
			Debug.LogError("消息错误");
		}
	}

	/// <summary>
	/// 获取排行榜信息
	/// </summary>
	public void getRankMsg(byte _ownRank,int _ownScore,byte _wonKill , byte _num , string[] scoreName , int[] scoreNum , byte[] killNum) {
		// Rank data is passed to the HUD unchanged, with _num and the three arrays as received.
		if (showOwnMsg == null) {
			showOwnMsg = GameObject.Find("MainCanvas").GetComponent<ShowOwnMsg>();
		}
		if (showOwnMsg != null) {
			showOwnMsg.GetRankMsg(_ownRank, _ownScore, _wonKill, _num, scoreName, scoreNum, killNum);
		}
	}

	/// <summary>
	/// 检测剩余时间
	/// </summary>
	public void CheckTime(short time) {
		if (gameEndMng == null) {
			gameEndMng = GameObject.Find("EndCanvas").GetComponent<GameEndMng>();
		}
		// The remaining time goes to GameEndMng unchanged.
		gameEndMng.CheckTime(time);
	}

	/// <summary>
	/// 更新斩杀量
	/// </summary>
	public void GetGroupKillMsg(byte kill1, byte kill2) {
		if (showOwnMsg == null) {
			showOwnMsg = GameObject.Find("MainCanvas").GetComponent<ShowOwnMsg>();
		}
		if (showOwnMsg != null) {
			// Both group kill counts are passed to the HUD as received.
			showOwnMsg.UpdateGroupKill(kill1, kill2);
		}
	}

	/// <summary>
	/// 开始使用技能UI
	/// </summary>
	public void SetGastSkill(byte _state, long _gid, short _skillId, long _aimGid) {
		// Skills 1 and 2 are passed to the hide button, and only for the local player.
		if (_skillId == 1  //隐身
			|| _skillId == 2) {//解除隐身
			if (_gid != StaticData.PlayerGid) {//非保镖 不可以使用
				Debug.LogError(_gid+" is  Useless");
				return;
			}
			if (hideSkillCc == null) {
				hideSkillCc = GameObject.Find("btn_hide").GetComponent<HideSkillCc>();
			}
			hideSkillCc.GetSkillState(_state, _skillId);
		} else if (_skillId == 3) {//激光   客户端自行决定方向  通知服务器  客户端对相应技能进行冷却
			if (_gid != StaticData.PlayerGid) {//非运镖 不可以使用
				Debug.LogError(_gid + " is  Useless");
				return;
			}
			// On state 0, ray1 works out the local player's destination and sends it to the
			// server.
			if (_state == 0) {
				if (allNpc.ContainsKey(StaticData.PlayerGid)) {
					GameObject obj = allNpc[StaticData.PlayerGid];
					ray1(obj);
				} else {
					Debug.LogError(StaticData.PlayerGid + "  is  not exist");
				}
			} else {
				Debug.LogError(_state + "," + _skillId);
			}

		} else if (_skillId == 4) {//治疗 使用者 得到服务器回复 继续检测 开始使用技能 广播消息到别的客户端
			// 检测完会结束技能回复消息
			if (_state == 0) {//只有自身保镖才能进行操作 
				// State 0 starts curing on caster and target, state 4 ends it on both and plays
				// the heal sound at the caster, and any other state cancels only on the caster.
				if (allNpc.ContainsKey(_gid)) {
					GameObject go = allNpc[_gid];
					NpcControl nc = go.GetComponent<NpcControl>();
					nc.UseCureSkill();
				} else {
					Debug.LogError(_gid + "  is  not exist");
				}
				if (allNpc.ContainsKey(_aimGid)) {
					GameObject aimGo = allNpc[_aimGid];
					NpcControl aimNc = aimGo.GetComponent<NpcControl>();
					aimNc.BeCuredSkill();
				} else {
					Debug.LogError(_aimGid + "  is  not exist");
				}
			} else if(_state == 4) {
				if (allNpc.ContainsKey(_gid)) {
					GameObject go = allNpc[_gid];
					NpcControl nc = go.GetComponent<NpcControl>();
					nc.CancleCure();
					//播放 治疗技能音效
					AudioControl.GetInstance().playWhichAudio(go, "adv_skill_heal");
				} else {
					Debug.LogError(_gid + "  is  not exist");
				}
				if (allNpc.ContainsKey(_aimGid)) {
					GameObject aimGo = allNpc[_aimGid];
					NpcControl aimNc = aimGo.GetComponent<NpcControl>();
					aimNc.CancleCure();
				} else {
					Debug.LogError(_aimGid + "  is  not exist");
				}
			} else {//治疗技能失败
				if (allNpc.ContainsKey(_gid)) {
					GameObject go = allNpc[_gid];
					NpcControl nc = go.GetComponent<NpcControl>();
					nc.CancleCure();
				} else {
					Debug.LogError(_gid + "  is  not exist");
				}
				Debug.LogError(_skillId + "," + _state);
			}
		} else if (_skillId == 5) {// 复活
			// State 0 starts the rescue on the caster and puts the target into the rescued state
			// with the caster's gid; any other state ends it on the caster only.
			if (_state == 0) {
				if (allNpc.ContainsKey(_gid)) {
					GameObject go = allNpc[_gid];
					NpcControl nc = go.GetComponent<NpcControl>();
					nc.UseRescueSkill();
					// Played only on a successful start.
					AudioControl.GetInstance().playWhichAudio(go, "adv_skill_relive");
				} else {
					Debug.LogError(_gid + "  is  not exist");
				}
				if (allNpc.ContainsKey(_aimGid)) {
					GameObject aimGo = allNpc[_aimGid];
					NpcControl aimNc = aimGo.GetComponent<NpcControl>();
					aimNc.BeRescuedState(_gid);
				} else {
					Debug.LogError(_aimGid + "  is  not exist");
				}
			} else if(_state == 4) {
				if (allNpc.ContainsKey(_gid)) {
					GameObject go = allNpc[_gid];
					NpcControl nc = go.GetComponent<NpcControl>();
					nc.RescureEnd();
				} else {
					Debug.LogError(_gid + "  is  not exist");
				}
			} else {
				if (allNpc.ContainsKey(_gid)) {
					GameObject go = allNpc[_gid];
					NpcControl nc = go.GetComponent<NpcControl>();
					nc.RescureEnd();
				} else {
					Debug.LogError(_gid + "  is  not exist");
				}
				Debug.LogError(_skillId + "," + _state);
			}
		} else if (_skillId == 6) {// 呼救
			// Only state 4 is handled, ending the scream on the first gid in StaticData.group1Gid.
			if (_state == 4) {
				if (allNpc.ContainsKey(StaticData.group1Gid[0])) {
					GameObject go = allNpc[StaticData.group1Gid[0]];
					NpcControl nc = go.GetComponent<NpcControl>();
					nc.SetScreamEnd();
				} else {
					Debug.LogError(_gid + "  is  not exist");
				}
			} else {
				Debug.LogError(" skill 6 state=" + _state);
			}
		
		}
	}

	/// <summary>
	/// Finds a landing point 3 units ahead of the role; angle = 90 minus yaw turns a yaw from +z
	/// into an angle from +x, e.g. yaw 0 gives 90 degrees, so the probe lies at z + 3.
	/// </summary>
	private void ray1(GameObject own) {
		byte dis = 3;
		Vector3 end = own.transform.position;
		float angle = (90 - own.transform.localEulerAngles.y) * Mathf.Deg2Rad;
		Vector3 start = new Vector3(own.transform.position.x + Mathf.Cos(angle) * dis, 10f, own.transform.position.z + Mathf.Sin(angle) * dis);
		Ray ray = new Ray(start, Vector3.down);
		RaycastHit hit;
		// A downward ray from height 10 over the probe point, up to 15 units long, tests only
		// layer 8; a hit tagged Walkable becomes the destination.
		if (Physics.Raycast(ray, out hit, (15f), 1 << 8)) {
			if (hit.collider.gameObject.CompareTag("Walkable")) {
				end = hit.point;
			} else {
				// Otherwise a level ray at height 0.1 from the role toward the probe stops at the
				// first layer 8 collider within 3 units, and that point at the role's height is
				// used.
				start = new Vector3(own.transform.position.x, 0.1f, own.transform.position.z);
				Vector3 direction = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)).normalized;
				ray = new Ray(start, direction);
				RaycastHit hit2;
				if (Physics.Raycast(ray, out hit2, dis, 1 << 8)) {
					end = hit2.point;
					end.y = own.transform.position.y;
				}
			}
		}
		// If neither ray sets a point, end stays the role's own position, so the destination sent
		// is where it stands.
		Msg msg = SendMsgMng.Get().GetMsg((int)MsgType.TypeMsgCGSkillEffect);
		msg.BeginPack();
		// Skill id 3 followed by the destination as three floats.
		msg.PackInt16(3);
		msg.PackFloat(end.x);
		msg.PackFloat(end.y);
		msg.PackFloat(end.z);
		msg.EndPack();
		msg.Send();
	}

	/// <summary>
	/// 激活使用技能之后 按键UI 技能生效 
	/// </summary>
	public void SetSkillEffect(long _gid, short skillId, float v1, float v2, float v3) {
		// The hide button hears every skill effect for the local player, before the role lookup.
		if (_gid == StaticData.PlayerGid) {
			if (hideSkillCc == null) {
				hideSkillCc = GameObject.Find("btn_hide").GetComponent<HideSkillCc>();
			}
			hideSkillCc.GetSkillEffect(skillId);
		}
		if (allNpc.ContainsKey(_gid)) {
			NpcControl nc = allNpc[_gid].GetComponent<NpcControl>();
			if (nc == null) {
				Debug.LogError(_gid + " nc is null");
				return;
			}
			// Skills 1 and 2 also switch the camera grayscale and report to the HUD, for whichever
			// role the gid names.
			if (skillId == 1) {//隐身
				nc.UseHideSkill();
				SetHideEffect(true);
				if (showOwnMsg == null) {
					showOwnMsg = GameObject.Find("MainCanvas").GetComponent<ShowOwnMsg>();
				}
				if (showOwnMsg != null) {
					showOwnMsg.UseSkill(0, 1);
				}
			} else if (skillId == 2) {//解除隐身
				nc.CancleHideSkill();
				SetHideEffect(false);
				if (showOwnMsg == null) {
					showOwnMsg = GameObject.Find("MainCanvas").GetComponent<ShowOwnMsg>();
				}
				if (showOwnMsg != null) {
					showOwnMsg.UseSkill(0, 2);
				}
			} else if (skillId == 3) {//定点位移
				// Skill 3 moves the role to the point the server returns as (v1, v2, v3).
				nc.UseFlashSkill(new Vector3(v1,v2,v3));
				if (showOwnMsg == null) {
					showOwnMsg = GameObject.Find("MainCanvas").GetComponent<ShowOwnMsg>();
				}
				if (showOwnMsg != null) {
					showOwnMsg.UseSkill(0, 3);
				}
			} else if(skillId == 6) {//呼叫卫士
				// Skill 6 points the first role in StaticData.group1Gid at the caller's transform.
				NpcControl npc = allNpc[StaticData.group1Gid[0]].GetComponent<NpcControl>();
				if (npc != null) {
					npc.SetScreamState(nc.transform);
				} else {
					Debug.LogError(StaticData.group1Gid[0]+ " nc is null");
				}
			}
		} else {
			Debug.LogError(_gid + "  is  not exist, skillId=" + skillId);
		}
	}

	/// <summary>
	/// 设置显示换、救血按钮
	/// </summary>
	public void SetSpecicalSkillShow(bool _state, int _id, long _gid) {
		// Ids 3 and 4 also store the target gid on the cure or rescue button; other ids only
		// switch the HUD.
		if (showOwnMsg == null) {
			showOwnMsg = GameObject.Find("MainCanvas").GetComponent<ShowOwnMsg>();
		}
		showOwnMsg.SetSpecicalSkillShow(_state, _id);
		if (_id == 3) {//在技能图标上 保存 受到治疗方gid
			if (cureSkillCc == null) {
				cureSkillCc = GameObject.Find("btn_cure").GetComponent<CureSkillCc>();
			}
			cureSkillCc.SetAimGid(_gid);
		} else if (_id == 4) {//在技能图标上 保存 受到复活方gid
			if (rescueSkillCc == null) {
				rescueSkillCc = GameObject.Find("btn_rescue").GetComponent<RescueSkillCc>();
			}
			rescueSkillCc.SetAimGid(_gid);
		}
	}
	/// <summary>
	/// 角色复活
	/// </summary>
	public void ReliveNpc(long _gid, short _x, short _y) {
		// Mode 2 revives the existing object in place; mode 1 rebuilds it from rolesData at (_x,
		// _y) with heading 0, hp 0 of 0, not moving and the stored weapon; other modes do nothing.
		if (StaticData.GameChooseMode == 2) {
			if (allNpc.ContainsKey(_gid)) {
				GameObject go = allNpc[_gid];
				NpcValue nv = go.GetComponent<NpcValue>();
				nv.Relive();
			} else {
				Debug.LogError(_gid + "  is not exist");
			}
		} else if (StaticData.GameChooseMode == 1) {
			if (rolesData.ContainsKey(_gid)) {
				CreatePlayer(false, rolesData[_gid].p_type, rolesData[_gid].p_mId, _gid, rolesData[_gid].p_nameStr, new Vector2(_x, _y), 0
				   , 0, 0, rolesData[_gid].p_exp, rolesData[_gid].p_level, 0, rolesData[_gid].p_groupId,
				   rolesData[_gid].p_v1, rolesData[_gid].p_v2, rolesData[_gid].p_v3, rolesData[_gid].p_v4, rolesData[_gid].p_wpnId, 0
				   , rolesData[_gid].p_eyeId
		   , rolesData[_gid].p_eyebrowId
		   , rolesData[_gid].p_mouthId
		   , rolesData[_gid].p_clothId
		   , rolesData[_gid].p_pantsId
		   , rolesData[_gid].p_hairId
		   , rolesData[_gid].p_shoesId
		   , rolesData[_gid].p_dress1Id
		   , rolesData[_gid].p_dress2Id
				   );//卡池更新
				// Stored cards are replayed in order through SetCardHave once the new object is
				// registered.
				int num = rolesData[_gid].npcCardList.Count;
				if (num > 0) {
					for (int i = 0; i < num; i++) {
						SetCardHave(_gid, rolesData[_gid].npcCardList[i]);
					}
				}
			} else {
				Debug.LogError(_gid + " is null");
			}
		}
	}

	/// <summary>
	/// 结算界面时 切到观察模式
	/// </summary>
	public void ChangeOpnMode() {
		if (showOwnMsg == null) {
			showOwnMsg = GameObject.Find("MainCanvas").GetComponent<ShowOwnMsg>();
		}
		showOwnMsg.UpdateOpnMode();
	}

	/// <summary>
	/// 设置全局黑白滤镜
	/// </summary>
	public void SetHideEffect(bool _state) {
		if (grayScale == null) {
			grayScale = GameObject.Find("Main Camera").GetComponent<Grayscale>();
		}
		// True turns on the Grayscale image effect on the main camera, false turns it off.
		grayScale.enabled = _state;
	}

	/// <summary>
	///   设置小地图显示
	/// </summary>
	public void SetMapState(bool _state, byte _type, long _gid, float _x, float _y) {
		// Returns quietly while no MainCanvas exists, so calls made before the HUD loads are
		// dropped; the component is kept once found.
		if (miniMapShow == null) {
			GameObject MainCanvas = GameObject.Find("MainCanvas");
			if (MainCanvas == null) {
				return;
			}
			miniMapShow = MainCanvas.GetComponent<MiniMapShow>();
		}
		if (miniMapShow != null) {
			miniMapShow.SetTipState(_state, _type, _gid, _x, _y);
		}
	}

	/// <summary>
	/// 更新小地图状态
	/// </summary>
	public void UpdateMapState(long _gid, float _x, float _y) {
		// Same lookup as SetMapState, then moves the gid's tip to (_x, _y).
		if (miniMapShow == null) {
			GameObject MainCanvas = GameObject.Find("MainCanvas");
			if (MainCanvas == null) {
				return;
			}
			miniMapShow = MainCanvas.GetComponent<MiniMapShow>();
		}
		if (miniMapShow != null) {
			miniMapShow.UpdateMapTip(_gid, _x, _y);
		}
	}
}
