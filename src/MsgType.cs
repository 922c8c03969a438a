/// <summary>
/// Numbers each network message type in blocks with fixed starts: 0 for login, 1000 for game, 2000
/// for battle and 3000 for data save, each closed by an End marker. A member without an explicit
/// value takes the previous value plus one. Inserting or removing a member therefore shifts every
/// later number in its block up to the next explicit value, such as 1040 or 1077.
/// </summary>
enum MsgType
{
    /// <summary>
    /// The login block runs from 0 to 3: CBLogin is 1, BCLoginRet is 2 and CBEnd is 3.
    /// </summary>
    TypeMsgCBBegin = 0,
    //客户端到loginserver
    TypeMsgCBLogin,
    //loginserver到客户端
    TypeMsgBCLoginRet,
    TypeMsgCBEnd,

    //客户端到gameserver
    TypeMsgCGBegin = 1000,
    /// <summary>
    /// Counting on from 1000, CGLogin is 1001 and GCLoginRet is 1002.
    /// </summary>
    TypeMsgCGLogin,
    TypeMsgGCLoginRet,
    TypeMsgGCPlayerMain,
    TypeMsgCGEnterScene,
    TypeMsgGCEnterSceneRet,
    //从NewPlayer场景或战斗场景发
    TypeMsgCGEnterSceneOK,
    TypeMsgGCOtherPlayerInfo,
    TypeMsgCGTalk,
    TypeMsgGCLeaveScene,
    TypeMsgCGMove,
    TypeMsgGCMove,
    TypeMsgGCPowerNode,
    TypeMsgCGSpeedUp,
    TypeMsgCGEatPower,
    TypeMsgCGCrashSnake,
    TypeMsgGCGameOver,
    TypeMsgCGContinuGame,

    TypeMsgGCSkinList,
    TypeMsgCGUseSkin,
    TypeMsgCGBuySkin,
    TypeMsgCGRequestGameRank,
    TypeMsgGCSyncTimeAndFrame,
    TypeMsgGCSyncFrame,
    TypeMsgGCGameStatus,
    TypeMsgGCGameEnd,
    TypeMsgCGRequestEndRank,
    TypeMsgGCKillInfo,
    TypeMsgCGRequestRank,
    TypeMsgCGCheckTime,

    // 战斗
    TypeMsgCGAttack,
    TypeMsgGCPlayerStatus,
    TypeMsgGCNpcList,
    TypeMsgGCSkillSelect,
    TypeMsgCGSkillSelect,
    TypeMsgCGDamage,

    //玩家创建角色
    TypeMsgGCPlayerNum,
    TypeMsgCGCreatePlayer,
    /// <summary>
    /// CGSelectPlayer lands on 1038, and 1039 goes unused because the next member is set to 1040.
    /// </summary>
    TypeMsgCGSelectPlayer,

    //牌组保存
    TypeMsgCGSaveCardGroup = 1040,
    //武器选择
    TypeMsgGCWeaponSelectList,
    TypeMsgCGWeaponSelect,
    TypeMsgGCPlayerSimpleInfo,
    TypeMsgGCPlayerCardList,
    TypeMsgGCPlayerDead,

    TypeMsgCGRequestTeamInfo,
    TypeMsgCGDeleteCard,
    TypeMsgGCConfirm,
    TypeMsgCGConfirm,
    TypeMsgCGGastSkill,
    TypeMsgCGSkillEffect,
    TypeMsgGCRelive, //复活

    TypeMsgGCMainCount,     //主城数据
    TypeMsgCGLoadSceneOK,

    TypeMsgGCWeaponList,
    TypeMsgCGSaleWeapon,
    TypeMsgCGResolveWeapon,
    TypeMsgGCMaterial,
    TypeMsgCGAddBagNum,

    TypeMsgGCChestPower,    //宝箱激活
    TypeMsgCGOpenChest,     //开始宝箱
    TypeMsgGCOpenChestRes,  //宝箱结果

    TypeMsgGCWeapon,
    TypeMsgCGWeaponLevelUp,     //武器升级
    TypeMsgGCWeaponLevelUpRes,
    TypeMsgCGWeaponUpgrade,     //武器突破
    TypeMsgCGWeaponUpgradeRes,

    TypeMsgGCFittings,
    TypeMsgCGEquipFitting,
    TypeMsgGCEquipFittingRes,
    TypeMsgCGTakeDownFitting,
    TypeMsgGCTakeDownFittingRes,
    TypeMsgCGSaleFitting,
    /// <summary>
    /// SaleFittingRes is 1074, which leaves 1075 and 1076 free before GCTask's 1077. Adding more
    /// than two members here would repeat later values, and C# allows that silently.
    /// </summary>
    TypeMsgGCSaleFittingRes,

    TypeMsgGCTask = 1077,
    TypeMsgCGTaskReward,
    TypeMsgGCTaskRewardRes,

    TypeMsgCGBuy,
    TypeMsgGCPlayerAsset,

    //重置新手教程状态
    TypeMsgCGGuide,

    //CDKey
    TypeMsgCGExchangeCDKey, //点击兑换
    /// <summary>
    /// With GCTask at 1077, CGExchangeCDKey works out to 1083 and this result to 1084.
    /// </summary>
    TypeMsgGCExchangeCDKeyRes, //通知兑换结果

    TypeMsgCGEnd,

    //客户端到battleserver
    TypeMsgBGBegin = 2000,
    TypeMsgGBLogin,
    TypeMsgGBTick,
    TypeMsgBGPlayerLoginSuc,
    TypeMsgBGEnd,

    //gameserver到datasave
    TypeMsgGDBegin = 3000,
    TypeMsgGDGetGlobalInfo,
    TypeMsgGDSaveGlobalInfo,
    //获得排行榜
    TypeMsgGDGetRankInfo,
    //获得玩家主数据
    TypeMsgGDGetPlayerMain,
    TypeMsgGDSavePlayerMain,
    //获得上次选择的蛇皮肤
    TypeMsgGDGetSnakeSkin,
    TypeMsgGDSaveSnakeSkin,
    TypeMsgGDEnd,
}
