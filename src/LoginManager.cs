/*
 * Holds per-role character data and routes login-scene server replies to scene loads. RoleData
 * keeps a role's appearance, equipment and progress values, and its card list exists only after
 * Init runs, so Init must come before AddNewCard or UpdateData. LoginManager is a lazily created
 * singleton that loads three XML data tables on first access. Its handlers write StaticData fields
 * (loadType, loadSceneName and, for guidance, game mode and map type) and then load
 * "LoadingScene".
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RoleData{
    public byte p_type;
    public int p_mId;
    public string p_nameStr;
    public byte p_groupId;
    public float p_v1;
    public float p_v2;
    public float p_v3;
    public float p_v4;

    public int p_eyeId;
    public int p_eyebrowId;
    public int p_mouthId;
    public int p_clothId;
    public int p_pantsId;
    public int p_hairId;
    public int p_shoesId;

    public int p_dress1Id;
    public int p_dress2Id;

    public byte p_level;
    public int p_exp;

    public int p_wpnId;
    /// <summary>
    /// Null until Init runs; Init replaces it with a new empty list each time.
    /// </summary>
    public List<short> npcCardList;     //NPC卡牌

    public RoleData()
    {

    }

    /// <summary>
    /// Copies every argument into its field and starts an empty card list, so cards added before a
    /// second Init are dropped.
    /// </summary>
    public void Init(byte _type, int _modelId, string str, int _exp, byte _level, byte groupId, float _v1, float _v2, float _v3, float _v4, 
        int _wpnId, int _eyeId, int _eyebrowId, int _mouthId, int _clothId, int _pantsId, int _hairId,int _shoesId,
        int _dress1Id, int _dress2Id)
    {
        p_type = _type;
        p_mId = _modelId;
        p_nameStr = str;
        p_exp = _exp;
        p_level = _level;
        p_groupId = groupId;
        p_v1 = _v1;
        p_v2 = _v2;
        p_v3 = _v3;
        p_v4 = _v4;

        p_wpnId = _wpnId;

        p_eyeId = _eyeId;
        p_eyebrowId = _eyebrowId;
        p_mouthId = _mouthId;
        p_clothId = _clothId;
        p_pantsId = _pantsId;
        p_hairId = _hairId;
        p_shoesId = _shoesId;

        p_dress1Id = _dress1Id;
        p_dress2Id = _dress2Id;

        npcCardList = new List<short>();
        npcCardList.Clear();
    }

    public void AddNewCard(short _id)
    {
        npcCardList.Add(_id);
    }

    /// <summary>
    /// Overwrites level, experience and weapon, then copies the elements of _card into the existing
    /// list, so later edits to _card do not reach this role. Needs Init first and a non-null _card.
    /// </summary>
    public void UpdateData(byte _level, int _exp, int _wpn, List<short> _card)
    {
        p_level = _level;
        p_exp = _exp;
        p_wpnId = _wpn;
        npcCardList.Clear();
        for (int i = 0; i < _card.Count; i++)
        {
            npcCardList.Add(_card[i]);
        }
    }
}

public class LoginManager
{
    private static LoginManager ms_Ptr = null;

    public bool isInGame;     //是否在游戏中
    private LoginUI loginUI;

    public LoginManager()
    {

    }
    /// <summary>
    /// Start, and so the table loading, runs only on the first call, when the instance is created.
    /// </summary>
    public static LoginManager GetInstance()
    {
        if (ms_Ptr == null)
        {
            ms_Ptr = new LoginManager();
            ms_Ptr.Start();
        }
        return ms_Ptr;
    }

    private void Start()
    {
        XmlHelper.GetInstance().LoadFile("DataTable_Character_Clothes");
        XmlHelper.GetInstance().LoadFile("DataTable_Character_Default");
        XmlHelper.GetInstance().LoadFile("DataTable_Character_Modelling");
    }

	/// <summary>
	/// 收到 服务器关闭等待的消息
	/// </summary>
    public void EnterReady()
    {
		// The guidance branch does not set loadType, so it keeps whatever value it held before.
		// isFight is cleared after LoadScene, which still takes effect because Unity switches
		// scenes on a later frame.
		if (StaticData.isGuidance) {

			// 需要新手引导
			StaticData.GameChooseMode = 0;
			StaticData.GameMapType = 0;
			StaticData.loadSceneName = "Guidance"; 
			SceneManager.LoadScene("LoadingScene");

			StaticData.isFight = false;

		} else {
			StaticData.loadType = 0;
			StaticData.loadSceneName = "MainScene";
			SceneManager.LoadScene("LoadingScene");
		}
    }
    public void EnterNext(byte _id)
    {
        // 0 opens RoleSet. 1 opens RoleChoose only when isInGame is true, which
        // NetManager.EnterReady sets in scene 0. Any other value does nothing.
        if (_id == 0)//新角色
        {
            StaticData.loadType = 0;
			StaticData.loadSceneName = "RoleSet";
            SceneManager.LoadScene("LoadingScene");
        }
		else if (_id == 1 && isInGame) //旧角色
        {
			StaticData.loadType = 0;
			StaticData.loadSceneName = "RoleChoose";
			SceneManager.LoadScene("LoadingScene");
        }
    }

    /// <summary>
    /// Clears isInGame first so a later EnterNext(1) is ignored. It then finds LoginUI on
    /// MainCanvas once and caches it.
    /// </summary>
    public void ShowTipState()
    {
        isInGame = false;
        if (loginUI == null)
        {
            loginUI = GameObject.Find("MainCanvas").GetComponent<LoginUI>();
        }
        if (loginUI != null)
        {
            loginUI.showTip();
        }
    }

	/// <summary>
	/// Only logs an error and changes no state.
	/// </summary>
	public void EnterSceneRet(byte _re, int _roomId){
		Debug.LogError("useless");
	}

}
