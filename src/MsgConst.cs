/// <summary>
/// Outgoing message ids under the names the screens use; the values are MsgType's.
/// </summary>
public enum OutMessage
{
    BREAK_WPN = (int)MsgType.TypeMsgCGResolveWeapon,
    OPEN_WPN_GRID = (int)MsgType.TypeMsgCGAddBagNum,
    UPGRADE_WPN = (int)MsgType.TypeMsgCGWeaponLevelUp,
    ADVANCE_WPN = (int)MsgType.TypeMsgCGWeaponUpgrade,
    LOAD_PARTS = (int)MsgType.TypeMsgCGEquipFitting,
    UNLOAD_PARTS = (int)MsgType.TypeMsgCGTakeDownFitting,
}

public static class Protocol
{
    public const int CS_Change_Dress = (int)MsgType.TypeMsgCGUseSkin;
    public const int CS_Buy_Cloth = (int)MsgType.TypeMsgCGBuySkin;
}

public enum PT
{
    SEND_MOVE = (int)MsgType.TypeMsgCGMove,
    SEND_ATTACK = (int)MsgType.TypeMsgCGAttack,
}

public static class MsgConst
{
    public enum MsgIdType
    {
        RoomEndRelive = (int)MsgType.TypeMsgCGContinuGame,
        ChangeEquipments = (int)MsgType.TypeMsgCGWeaponSelect,
        UseSkill = (int)MsgType.TypeMsgCGGastSkill,
        RoomEndExit = (int)MsgType.TypeMsgCGGuide,
    }

    /// <summary>
    /// Click and UnClick go out with 1050; the rest are the states of its reply.
    /// </summary>
    public enum SkillState
    {
        Click = 0,
        UnClick = 1,
        Handle = 0,
        Ret_isCasting = 1,
        Ret_Hiding = 2,
        Ret_NotHide = 3,
        Recover = 4,
        Ret_InCd = 5,
    }

    public enum SkillId
    {
        HideSkill = 1,
        ExplosionSkill = 2,
        CureSkill = 4,
    }
}

// Imported by RoleCamera, RoleChoose and NpcValue; nothing from them is used.
namespace LuaInterface { }
namespace MyGameDefine { }
