/*
 * Global mutable state shared across scenes, held in static fields. It covers connection settings,
 * login and player identity, game-mode flags, per-role appearance slots, settlement rewards, team
 * rosters, and dictionaries of weapons, parts and tasks. WpnAttribute is the value type stored in
 * role_weaponAll, and its SetData always gives it a new three-slot PartGid.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// This is a struct, so a WpnAttribute read from role_weaponAll is a copy; changing its fields does
/// not change the dictionary entry unless it is stored back. The PartGid array is shared by both
/// copies, though.
/// </summary>
public struct WpnAttribute
{
    public Int32 ListId;
    public Byte Level;
    public Byte Quality;
    public Byte PartNum;
    public Int32[] PartGid;

    public void SetData(Int32 _id,Byte _l,Byte _q, Byte _partNum, Int32[] parts)
    {
        this.ListId = _id;
        this.Level = _l;
        this.Quality = _q;
        this.PartNum = _partNum;
        // PartGid always has three entries whatever PartNum is, and parts must hold at least
        // min(PartNum, 3) items. For example, PartNum 2 with parts {7, 9} gives {7, 9, 0}.
        this.PartGid = new Int32[3];
        for (int i = 0; i < 3; i++)
        {
            if (i < this.PartNum)
            {
                this.PartGid[i] = parts[i];
            }
            else
            {
                this.PartGid[i] = 0;
            }
        }
    }
}
/// <summary>
/// Every member is static or const, so the values persist for the whole run, and loading a scene
/// does not reset them.
/// </summary>
public class StaticData
{
    public static string ServerIP = "203.0.113.10";
    public static int ServerPort = 7800;

    public static string strQuDao = "YW";

    public static int roomId = 0;

    public static string deviceUID = string.Empty;
    public static bool isGuidance = true;
    public static bool isFight = false;
    public static bool isWhichUWP = true;

    public static bool isFirstLogin = true;

    public static int dayNUM;
    public static int wpnNumNow;

    public static bool isMusicOn = true;
    public static bool isSoundOn = true;

    /// <summary>
    /// MyTools.GetXmlHeadStr puts this before a number, so 5 gives card_5.
    /// </summary>
    public const string XmlHeadStr = "card_";
    public const short SIZE_WIDTH = 1280;
    public const short SIZE_HEIGHT = 720;

    //游戏内变量
    public static short GameAttackMode = 1;     // 战斗方式   1 初级模式  2 中级模式  3 高级模式
    public static byte GameOpnMode = 1;         // 操作方式   1 左右模式  2 VR模式
    /// <summary>
    /// KillMsgUI treats 0 differently from every other value when it picks kill-feed frames.
    /// </summary>
    public static byte GameChooseMode = 0;      // 模式    0 团队独斗模式 1 2v2v2模式 2 单人 3打怪
    public static bool GameOnline = true;       // 是否联机模式  true 联机模式  false 练习模式

    public static int nowSceneId = 0; // 当前场景id
    
    public static byte GameMapType = 0;   // 地图类型
    public static bool isGameEndState = false;
    public static bool isMainCount = false;
    

    public static string loadSceneName = string.Empty;

    public const string TAG_Build = "Build";
    public const string TAG_Walkable = "Walkable";
    public const string LoginSceneName = "LoginScene";
    public const string MainSceneName = "MainScene";
    public const string GameSceneName = "GameScene";
    public const string RoleSetSceneName = "RoleSet";
    public const string RoleChooseSceneName = "RoleChoose";

    //====================player  data=====================

    public static long PlayerGid = 0;
    public static string PlayerName = string.Empty;
    public static string PlayerAccount = string.Empty;
    /// <summary>
    /// KillMsgUI compares this with each role's p_groupId to choose the teammate frame outside mode
    /// 0.
    /// </summary>
    public static Byte PlayerGroupId = 11; //角色所属组别
    public static Boolean PlayerAliveSatate = true;

    //角色信息
    public const byte MAX_ROLE_NUM = 4;   // 角色最大数量
    /// <summary>
    /// Every per-role array below has MAX_ROLE_NUM entries, so valid indices run from 0 to 3.
    /// </summary>
    public static byte roles_num = 0;     // 角色已有数量
    public static byte role_now = 1;     // 当前选择角色

    public static string[] roles_name = new string[MAX_ROLE_NUM];      // 角色小队名称
    public static byte[] roles_modelId = new byte[MAX_ROLE_NUM];    
    public static byte[] roles_value1 = new byte[MAX_ROLE_NUM];    
    public static byte[] roles_value2 = new byte[MAX_ROLE_NUM];    
    public static byte[] roles_value3 = new byte[MAX_ROLE_NUM];    
    public static byte[] roles_value4 = new byte[MAX_ROLE_NUM];    

    //换装相关
    public static int[] roles_eyeId = new int[MAX_ROLE_NUM];
    public static int[] roles_eyebrowId = new int[MAX_ROLE_NUM];
    public static int[] roles_mouthId = new int[MAX_ROLE_NUM];
    public static int[] roles_hairId = new int[MAX_ROLE_NUM];
    public static int[] roles_clothId = new int[MAX_ROLE_NUM];
    public static int[] roles_pantsId = new int[MAX_ROLE_NUM];
    public static int[] roles_shoesId = new int[MAX_ROLE_NUM];
    public static int[] roles_dress1Id = new int[MAX_ROLE_NUM];
    public static int[] roles_dress2Id = new int[MAX_ROLE_NUM];
    public static List<int> role_clothesAll = new List<int>();
    public static int[] roles_wpnChoose1 = new int[MAX_ROLE_NUM];
    public static int[] roles_wpnChoose2 = new int[MAX_ROLE_NUM];
    //武器选择
    public static int role_prop1 = 0;
    public static int role_prop2 = 0;
    public static int role_prop3 = 0;

    //游戏结算数据
    public static bool[] isShowLottery = new bool[3];
    /// <summary>
    /// Each settlement array has three entries, matching isShowLottery.
    /// </summary>
    public static Int16[] prize_energy = new Int16[3];
    public static Byte[] prize_times = new Byte[3];

    public static Int32 materialNum = 0;
    public static Int16 base_silver = 0 ;
    public static Int16 base_gold = 0;
    public static Int16 base_diamond = 0;

    //游戏选择地图
    public static byte loadType = 0; // 0无加载 1关卡 2怪物
    /// <summary>
    /// These are filled with empty strings, unlike roles_name, so an unassigned group name reads as
    /// empty rather than null.
    /// </summary>
    public static string[] group1Name = new string[3]{string.Empty,string.Empty,string.Empty};
    public static string[] group2Name = new string[3] { string.Empty, string.Empty, string.Empty };

    //战斗组队信息(指角色role的gid 队友,自己为第一项)
    public static Int64[] group1Gid = new Int64[3];
    /// <summary>
    /// Entries default to 0, which KillMsgUI treats as no role.
    /// </summary>
    public static Int64[] group2Gid = new Int64[3];
    public static Byte[] group1Mid = new Byte[3];
    public static Byte[] group2Mid = new Byte[3];

    //背包
    public static Int16 bag_capacity = 50;

    //武器/配件
    public static Dictionary<Int32, WpnAttribute> role_weaponAll = new Dictionary<Int32, WpnAttribute>();
    public static Dictionary<Int32, PartAttrubute> role_partAll = new Dictionary<Int32, PartAttrubute>();

    // 任务
    public static Dictionary<Int32, TaskAttrubute> role_taskDaliy = new Dictionary<int, TaskAttrubute>();
    public static Dictionary<Int32, TaskAttrubute> role_taskGrow = new Dictionary<int, TaskAttrubute>();
    public static Dictionary<Int32, TaskAttrubute> role_taskAcv = new Dictionary<int, TaskAttrubute>();

    // 奥义牌
    public static Int32[] AdviceCardId = new int[4];
    /// <summary>
    /// A jagged array of three preset groups with four card ids each. Each row is a separate array,
    /// so one row can be replaced without affecting the others.
    /// </summary>
    public static Int32[][] CardGroupNum = new int[][] { new int[] { 9505, 9009, 9102, 9802 }, new int[] { 9006, 9803, 9103, 9009 }, new int[] { 9006, 9009, 9101, 9702 } };
}
