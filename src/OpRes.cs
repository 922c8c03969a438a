enum OpRes
{
    Op_Suc = 0,			//0成功
	Op_Gold_Err,		//1金币不足
	Op_Diamond_Err,		//2钻石不足
	Op_PowerErr,		//3点券不足
	Op_Fail,			//4失败
	Op_Gid_Err,			//5id错误
	Op_Material_Err,	//6材料不足
	Op_MaxLv_Err,		//7达到最高等级
    Op_Cost_Err,        //8金币和材料不足
	Op_Other_Err,		//9其他错误
	Op_Has_Fitting,		//10已經掛在某個武器身上
	Op_Type_Err,		//11武器類型與裝備類型不匹配
	Op_SlotIndex_Err,	//12欄位索引錯誤
	Op_NoFitting,		//13要替換或是卸載的位置为空
    Op_NoSlot,          //14配件栏里没有空格子
    /// <summary>
    /// Value 15 is skipped. NotComplete is pinned at 16, and StarHigher follows as 17.
    /// </summary>
    Op_NotComplete = 16, //16操作未完成
    Op_StarHigher,      //17更高级的武器石
}
