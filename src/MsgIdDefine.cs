/*
 * Holds the client's enums in the namespace system: server message ids, two message box ids and a
 * game type. Each MsgIdDefine member is cast from a MsgType member, so its number follows MsgType,
 * and a received id can be cast to either enum.
 */
namespace system
{
    /// <summary>
    /// The id of each server message class, as MsgManager.AddNewMsg gives it.
    /// </summary>
    public enum MsgIdDefine
    {
        /// <summary>
        /// The names speak of server-to-client messages, but each value is simply that of the
        /// MsgType member it casts.
        /// </summary>
        MsgG2COtherPlayerInfo = (int)MsgType.TypeMsgGCOtherPlayerInfo,
        MsgG2CLeaveScene = (int)MsgType.TypeMsgGCLeaveScene,
        MsgG2CMove = (int)MsgType.TypeMsgCGMove,
        MsgG2CPropNode = (int)MsgType.TypeMsgGCPowerNode,
        MsgG2CGameOver = (int)MsgType.TypeMsgGCGameOver,
        MsgG2CContinuGame = (int)MsgType.TypeMsgCGContinuGame,
        MsgG2CRequestGameRank = (int)MsgType.TypeMsgCGRequestGameRank,
        MsgG2CGameEnd = (int)MsgType.TypeMsgGCGameEnd,
        MsgG2CRequestEndRank = (int)MsgType.TypeMsgCGRequestEndRank,
        MsgG2CGastAttack = (int)MsgType.TypeMsgCGAttack,
        MsgG2CPlayerStatus = (int)MsgType.TypeMsgGCPlayerStatus,
        MsgG2CSkillSelect = (int)MsgType.TypeMsgGCSkillSelect,
        MsgG2CSkillSelectState = (int)MsgType.TypeMsgCGSkillSelect,
        MsgG2CDamage = (int)MsgType.TypeMsgCGDamage,
        MsgG2CPlayerNum = (int)MsgType.TypeMsgGCPlayerNum,
        MsgG2CCreatePlayer = (int)MsgType.TypeMsgCGCreatePlayer,
        MsgG2CSelectPlayer = (int)MsgType.TypeMsgCGSelectPlayer,
        MsgG2CSaveCardGroup = (int)MsgType.TypeMsgCGSaveCardGroup,
        MsgG2CWeaponSelectList = (int)MsgType.TypeMsgGCWeaponSelectList,
        MsgG2CWeaponSelect = (int)MsgType.TypeMsgCGWeaponSelect,
        MsgG2CPlayerSimpleInfo = (int)MsgType.TypeMsgGCPlayerSimpleInfo,
        MsgG2CPlayerCardList = (int)MsgType.TypeMsgGCPlayerCardList,
        MsgG2CPlayerDead = (int)MsgType.TypeMsgGCPlayerDead,
        MsgG2CRequestTeamInfo = (int)MsgType.TypeMsgCGRequestTeamInfo,
    }

    /// <summary>
    /// Box ids of DataTable_System_Msg that MsgTipUI shows for a refused character.
    /// </summary>
    public enum MsgId
    {
        /// <summary>
        /// These are fixed numbers, not taken from MsgType, so they index message table rows rather
        /// than wire ids.
        /// </summary>
        NickNameHave = 117,
        MaxRole = 118,
    }

    public enum Game_Type
    {
        /// <summary>
        /// Zero is the default value of Game_Type, so a field that is never set reads as
        /// Game_Login.
        /// </summary>
        Game_Login = 0,
    }
}
