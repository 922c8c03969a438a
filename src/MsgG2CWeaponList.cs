/*
 * Decodes server replies about weapons, fittings, materials, bag size and treasure chests, then
 * writes them into shared StaticData or forwards them to MainMenuManager. The list messages (full
 * weapon list, weapon changes, fittings, chest prizes) preallocate arrays in the constructor and
 * grow them in UnPack when the count read from the payload is larger. They reuse those arrays
 * across unpacks, and Excute walks only the first count entries. Weapon and fitting records live
 * in StaticData.role_weaponAll and StaticData.role_partAll, keyed by global id. The full weapon
 * list replaces every weapon, while the incremental messages add, remove or replace entries
 * according to a state byte. CopyNew copies array references, so a copy shares its arrays with the
 * source.
 */
using UnityEngine;

public class MsgG2CWeaponList : Msg
{
    public short bagCapacity; // 背包容量
    public short wpnNum;	// 武器数量

	/// <summary>
	/// These are parallel arrays: index i of each array describes the same weapon, and only the
	/// first wpnNum entries are meaningful after UnPack.
	/// </summary>
	public int[] wpnGlobalId;
	public int[] wpnListId;
	public byte[] wpnLevel;
	public byte[] wpnQuality;
	public byte[] wpnPartNum;
	/// <summary>
	/// Holds one inner array of part global ids per weapon. The inner arrays are created in UnPack,
	/// not in the constructor.
	/// </summary>
	public int[][] wpnPartGid;

	public MsgG2CWeaponList()
	{
	    m_Length = 0;

		// 200 is only a starting size. UnPack grows the arrays when a larger count arrives and
		// never shrinks them.
		wpnGlobalId  = new int[200];
		wpnListId  = new int[200];
		wpnLevel= new byte[200];
		wpnQuality= new byte[200];
		wpnPartNum= new byte[200];
		wpnPartGid = new int[200][];
	    m_ID = 1055;
	}
	
	public override void CopyNew(Msg m) {
	    MsgG2CWeaponList msg = (MsgG2CWeaponList)m;
		this.bagCapacity = msg.bagCapacity;
		this.wpnNum = msg.wpnNum;

		// Array fields are assigned by reference, so this instance and m share the same arrays
		// afterwards.
		this.wpnGlobalId = msg.wpnGlobalId;
		this.wpnListId = msg.wpnListId;
		this.wpnLevel = msg.wpnLevel;
		this.wpnQuality = msg.wpnQuality;
		this.wpnPartNum = msg.wpnPartNum;
		this.wpnPartGid = msg.wpnPartGid;
	}

	public override void UnPack(byte[] bs, int Pos, int Length)
	{
	    base.UnPack(bs, Pos, Length);
		
		BeginUnPack(Pos);

		this.bagCapacity = UnPackInt16();
		this.wpnNum = UnPackInt16();

		// All six arrays are resized together so they stay the same length. A count of 250 makes
		// each one length 250, while a count of 150 keeps the existing length of 200. Array.Resize
		// keeps the existing elements and reassigns the field through ref.
		if (wpnNum > wpnGlobalId.Length)
		{
			System.Array.Resize(ref this.wpnGlobalId, wpnNum);
			System.Array.Resize(ref this.wpnListId, wpnNum);
			System.Array.Resize(ref this.wpnLevel, wpnNum);
			System.Array.Resize(ref this.wpnQuality, wpnNum);
			System.Array.Resize(ref this.wpnPartNum, wpnNum);
			System.Array.Resize(ref this.wpnPartGid, wpnNum);
		}

		// Each weapon record is, in order: global id (32-bit), list id (32-bit), then level,
		// quality and part count (bytes each), then that many 32-bit part ids.
		for(int i = 0; i < wpnNum; i++)
		{
			this.wpnGlobalId[i] =UnPackInt32();
			this.wpnListId[i] =UnPackInt32();
			this.wpnLevel[i] =UnPackByte();
			this.wpnQuality[i] =UnPackByte();
			this.wpnPartNum[i] =UnPackByte();
			// The inner array is at least 3 long. A part count of 2 gives length 3 with the last
			// slot left 0, and a count of 5 gives length 5. Only the first part-count slots are
			// filled from the payload.
			this.wpnPartGid[i] = new int[System.Math.Max(3, (int)wpnPartNum[i])];
			for (int j = 0; j < wpnPartNum[i]; j++)
			{
				this.wpnPartGid[i][j]=UnPackInt32();
			}

		}
		EndUnPack();
	}
	
	public override void Excute()
	{
		base.Excute();
		// The bag capacity and the weapon dictionary are both overwritten. The dictionary is
		// cleared first, so weapons missing from this list disappear.
		StaticData.bag_capacity = bagCapacity;
		StaticData.role_weaponAll.Clear();
		for(int i =0;i< wpnNum;i++)
		{
			WpnAttribute tWa = new WpnAttribute();
			tWa.SetData(wpnListId[i], wpnLevel[i],wpnQuality[i], wpnPartNum[i], wpnPartGid[i]);
			StaticData.role_weaponAll.Add(wpnGlobalId[i], tWa);
		}
        // The menu's weapon choice is reset only after the dictionary has been rebuilt, so it sees
        // the new set.
        MainMenuManager.GetInstance().ReSetChooseWpn();
	}
}

/// <summary>
/// The sale and resolve replies share one layout, a state byte then a 32-bit weapon id. They differ
/// only in which MainMenuManager method receives them.
/// </summary>
public class MsgG2CSaleWeapon : Msg
{
    public byte state;
    public int wpnId;

    public MsgG2CSaleWeapon()
    {
        m_Length = 0;

        m_ID = 1056;
    }

    public override void CopyNew(Msg m)
    {
        MsgG2CSaleWeapon msg = (MsgG2CSaleWeapon)m;

        this.state = msg.state;
        this.wpnId = msg.wpnId;
    }

    public override void UnPack(byte[] bs, int Pos, int Length)
    {
        base.UnPack(bs, Pos, Length);

        BeginUnPack(Pos);

        this.state = UnPackByte();
        this.wpnId = UnPackInt32();

        EndUnPack();
    }

    public override void Excute()
    {
        base.Excute();

        MainMenuManager.GetInstance().SetWpnSaleState(state, wpnId);
    }
}

public class MsgG2CResolveWeapon : Msg {
    public byte state;
    public int wpnId;

    public MsgG2CResolveWeapon()
    {
        m_Length = 0;
        m_ID = 1057;
    }

    public override void CopyNew(Msg m)
    {
        MsgG2CResolveWeapon msg = (MsgG2CResolveWeapon)m;

        this.state = msg.state;
        this.wpnId = msg.wpnId;
    }

    public override void UnPack(byte[] bs, int Pos, int Length)
    {
        base.UnPack(bs, Pos, Length);

        BeginUnPack(Pos);

        this.state = UnPackByte();
        this.wpnId = UnPackInt32();

        EndUnPack();
    }

    public override void Excute()
    {
        base.Excute();
        MainMenuManager.GetInstance().SetWpnResolveState(state, wpnId);
    }
}

public class MsgG2CMaterial : Msg
{
	public int materialNum;
	public short baseSilver;
	public short baseGold;
	public short baseDiamond;

	public MsgG2CMaterial()
	{
        m_Length = 0;

        m_ID = 1058;
	}
	
	public override void CopyNew(Msg m) {
        MsgG2CMaterial msg = (MsgG2CMaterial)m;

		this.materialNum = msg.materialNum;
		this.baseSilver = msg.baseSilver;
		this.baseGold = msg.baseGold;
		this.baseDiamond = msg.baseDiamond;
	}
	
	public override void UnPack(byte[] bs, int Pos, int Length)
	{
        base.UnPack(bs, Pos, Length);
		
		BeginUnPack(Pos);

		// The layout is a 32-bit material count followed by three 16-bit base currency values.
		this.materialNum = UnPackInt32();
		this.baseSilver = UnPackInt16();
		this.baseGold = UnPackInt16();
		this.baseDiamond = UnPackInt16();

		EndUnPack();
	}
	
	public override void Excute()
	{
		base.Excute();

		// The values go straight into StaticData with no UI refresh, so anything showing them must
		// read StaticData again.
		StaticData.materialNum = materialNum;
		StaticData.base_silver = baseSilver;
		StaticData.base_gold = baseGold;
		StaticData.base_diamond = baseDiamond;
	}
}


public class MsgG2CAddBagNum : Msg
{
    public byte state;  // 1:成功 2:失败
    public short bagCapacity; // 背包容量
	public byte expandTimes;  // 已经扩充次数

	public MsgG2CAddBagNum()
	{
        m_Length = 0;
        m_ID = 1059;
	}
	
	public override void CopyNew(Msg m) {
		MsgG2CAddBagNum msg = (MsgG2CAddBagNum)m;
		
		this.state = msg.state;
		this.bagCapacity = msg.bagCapacity;
		this.expandTimes = msg.expandTimes;
	}
	
	public override void UnPack(byte[] bs, int Pos, int Length)
	{
        base.UnPack(bs, Pos, Length);
		
		BeginUnPack(Pos);
		
		// The payload is the state byte, a 16-bit capacity, then the expand count. The menu
		// decides what to do for each state.
		this.state = UnPackByte();
		this.bagCapacity = UnPackInt16();
		this.expandTimes = UnPackByte();
		
		EndUnPack();
	}
	
	public override void Excute()
	{
		base.Excute();
		MainMenuManager.GetInstance().SetExpandState(state,bagCapacity,expandTimes);
        // The log reads StaticData.bag_capacity after SetExpandState has run, so it shows whatever
        // value that call left.
        UnityEngine.Debug.Log(m_ID + ":state= " + state + ",bagCapacity=" + bagCapacity + ",expandTimes=" + expandTimes + ",StaticData.bag_capacity"
                                        + StaticData.bag_capacity);
	}
}

public class MsgG2CChestPower : Msg
{
	public short[] boxPower;
	public byte[] boxTimes;
	
	public MsgG2CChestPower()
	{
	    m_Length = 0;
	    m_ID = 1060;
		// There are exactly three slots. UnPack always reads three shorts then three bytes and
		// never resizes.
		boxPower = new short[3];	//宝箱十连抽
		boxTimes = new byte[3];	
	}
	
	public override void CopyNew(Msg m) {
	    MsgG2CChestPower msg = (MsgG2CChestPower)m;
		
		this.boxPower = msg.boxPower;
		this.boxTimes = msg.boxTimes;	
	}
	
	public override void UnPack(byte[] bs, int Pos, int Length)
	{
	    base.UnPack(bs, Pos, Length);
		
		BeginUnPack(Pos);

		this.boxPower[0] = UnPackInt16();
		this.boxPower[1]  = UnPackInt16();
		this.boxPower[2]  =UnPackInt16();
		this.boxTimes[0]  =UnPackByte();
		this.boxTimes[1]  =UnPackByte();
		this.boxTimes[2] = UnPackByte();
		
		EndUnPack();
	}
	
	public override void Excute()
	{
		base.Excute();

	    // Copies indexes 0 to 2 into StaticData.prize_energy and prize_times, which therefore need
	    // at least three elements.
	    for(int i = 0; i < 3; i++) {
	        StaticData.prize_energy[i] = boxPower[i];
	        StaticData.prize_times[i] = boxTimes[i];
	    }

        // The lottery UI is refreshed only when StaticData.nowSceneId is 1. In other scenes
        // StaticData is updated without a refresh.
        if (StaticData.nowSceneId == 1)
        {
            MainMenuManager.GetInstance().UpdateLottery();
        }
	}
}

public class MsgG2COpenChestRes : Msg
{
	public byte state;
	public byte prizeNum;

	public int[] prizeId;
	public short[] prizeCount;
	public byte[] prizeType;

	public MsgG2COpenChestRes()
	{
	    m_Length = 0;
	    m_ID = 1062;
		// 3 is the starting size. A prize count above 3 grows all three arrays; for example, a
		// count of 10 makes each length 10.
		prizeId = new int[3];	//宝箱十连抽
		prizeCount = new short[3];	
		prizeType = new byte[3];
	}
	
	public override void CopyNew(Msg m) {
	    MsgG2COpenChestRes msg = (MsgG2COpenChestRes)m;
		
		this.state = msg.state;
		this.prizeNum = msg.prizeNum;
        this.prizeId = msg.prizeId;
        this.prizeCount = msg.prizeCount;
        this.prizeType = msg.prizeType;

	}
	
	public override void UnPack(byte[] bs, int Pos, int Length)
	{
	    base.UnPack(bs, Pos, Length);
		
		BeginUnPack(Pos);

        this.state = UnPackByte();
        this.prizeNum = UnPackByte();
        if (prizeNum > prizeId.Length)
        {
            System.Array.Resize(ref this.prizeId, prizeNum);
            System.Array.Resize(ref this.prizeCount, prizeNum);
            System.Array.Resize(ref this.prizeType, prizeNum);
        }
        // Each prize is a 32-bit id, a 16-bit count and a type byte. A count of 0 reads nothing
        // past the header.
        for (int i = 0; i < prizeNum; i++)
        {
            prizeId[i] = UnPackInt32();
            prizeCount[i] = UnPackInt16();
            prizeType[i] = UnPackByte();
        }
		
		EndUnPack();
	}
	
	public override void Excute()
	{
		base.Excute();

        // The arrays can be longer than prizeNum (length 3 or an earlier larger size), so
        // SetLotteryRes must use prizeNum, not the array length.
        MainMenuManager.GetInstance().SetLotteryRes(state, prizeNum, prizeId, prizeCount, prizeType);
	}
}

public class MsgG2CWeapon : Msg
{
    public byte state;  // 0:获得武器，1:删除武器 2:武器属性或部件发生改变
    public short wpnNum;	// 数量

    public int []wpnGlobalId;//-1：无 获得后返回武器的全局id
	public int[] wpnListId;
	public byte[] wpnLevel;
	public byte[] wpnQuality;
	public byte[] wpnPartNum;
	public int[][] wpnPartGid;

	public MsgG2CWeapon()
	{
	    m_Length = 0;
	    m_ID = 1063;

	    // There are ten preallocated slots, each with a 3-slot part array. An update of up to 10
	    // weapons with up to 3 parts each needs no new arrays.
	    wpnGlobalId  = new int[10];
		wpnListId  = new int[10];
		wpnLevel= new byte[10];
		wpnQuality= new byte[10];
		wpnPartNum= new byte[10];
        wpnPartGid = new int[10][];
        for (int i = 0; i < 10; i++)
        {
            wpnPartGid[i] = new int[3];
        }
    }
		
	public override void CopyNew(Msg m) {
	    MsgG2CWeapon msg = (MsgG2CWeapon)m;
        this.state = msg.state;
        this.wpnNum = msg.wpnNum;

		this.wpnGlobalId = msg.wpnGlobalId;
		this.wpnListId = msg.wpnListId;
		this.wpnLevel = msg.wpnLevel;
		this.wpnQuality = msg.wpnQuality;
		this.wpnPartNum = msg.wpnPartNum;
		this.wpnPartGid = msg.wpnPartGid;
	}

	public override void UnPack(byte[] bs, int Pos, int Length)
	{
	    base.UnPack(bs, Pos, Length);
		
		BeginUnPack(Pos);
	    this.state = UnPackByte();
	    this.wpnNum = UnPackInt16();

	    if (wpnNum > wpnGlobalId.Length)
	    {
	        System.Array.Resize(ref this.wpnGlobalId, wpnNum);
	        System.Array.Resize(ref this.wpnListId, wpnNum);
	        System.Array.Resize(ref this.wpnLevel, wpnNum);
	        System.Array.Resize(ref this.wpnQuality, wpnNum);
	        System.Array.Resize(ref this.wpnPartNum, wpnNum);
	        // Array.Resize on the jagged array adds null inner arrays past the old length. The
	        // null check below allocates those.
	        System.Array.Resize(ref this.wpnPartGid, wpnNum);
	    }

	    for(int i = 0; i < wpnNum; i++)
	    {
	        this.wpnGlobalId[i] = UnPackInt32();
		    // For deletions (state 1) each record is only the 32-bit global id. Every other state
		    // carries the full weapon record, so the payload size depends on state.
		    if(state != 1)
		    {
                this.wpnListId[i] = UnPackInt32();
                this.wpnLevel[i] = UnPackByte();
                this.wpnQuality[i] = UnPackByte();
                this.wpnPartNum[i] = UnPackByte();
                // An existing part array is reused when it is long enough. Otherwise a new one of
                // length max(3, count) replaces it; for example, a count of 4 against a 3-slot
                // array allocates a 4-slot array.
                if (this.wpnPartGid[i] == null || this.wpnPartGid[i].Length < wpnPartNum[i])
                {
                    this.wpnPartGid[i] = new int[System.Math.Max(3, (int)wpnPartNum[i])];
                }
                for (int j = 0; j < wpnPartNum[i]; j++)
                {
                    this.wpnPartGid[i][j] = UnPackInt32();
                }
            }
		}
		EndUnPack();
	}
	
	public override void Excute()
	{
	    base.Excute();
	
        // Only states 0, 1 and 2 act, and each ends with UpdateBag(false). Any other state value
        // leaves the dictionary and bag untouched.
        if (state == 0)//新获得武器
        {
            for (int i = 0; i < wpnNum; i++)
            {
                // A new weapon whose id is already present is logged and skipped, so the existing
                // entry is kept.
                if (StaticData.role_weaponAll.ContainsKey(wpnGlobalId[i]))
                {
                    Debug.LogError(wpnGlobalId[i] + "   cunzai");
                    continue;
                }
                WpnAttribute tWa = new WpnAttribute();
                tWa.SetData(wpnListId[i], wpnLevel[i],wpnQuality[i], wpnPartNum[i],wpnPartGid[i]);
                StaticData.role_weaponAll.Add(wpnGlobalId[i], tWa);
            }
            MainMenuManager.GetInstance().UpdateBag(false);
        }
        else if (state == 1)//删除武器
        {
            for (int i = 0; i < wpnNum; i++)
            {
                if (StaticData.role_weaponAll.ContainsKey(wpnGlobalId[i]))
                {
                    StaticData.role_weaponAll.Remove(wpnGlobalId[i]);
                    // The menu is told about each removed id one at a time, before the single bag
                    // refresh after the loop.
                    MainMenuManager.GetInstance().ReSetChooseWpn(wpnGlobalId[i]);
                }
                else
                {
                    Debug.LogError(wpnGlobalId[i] + "  role_weaponAll  is not exist");
                }
            }
            MainMenuManager.GetInstance().UpdateBag(false);
        }
        else if (state == 2)
        {
            for (int i = 0; i < wpnNum; i++)
            {
                // An update replaces the entry by removing it and adding a fresh WpnAttribute. Ids
                // that are not present are logged and not added.
                if (StaticData.role_weaponAll.ContainsKey(wpnGlobalId[i]))
                {
                    StaticData.role_weaponAll.Remove(wpnGlobalId[i]);

                    WpnAttribute tWa = new WpnAttribute();
                    tWa.SetData(wpnListId[i], wpnLevel[i],wpnQuality[i], wpnPartNum[i], wpnPartGid[i]);
                    StaticData.role_weaponAll.Add(wpnGlobalId[i], tWa);

                }
                else
                {
                    Debug.LogError(wpnGlobalId[i] + "  role_weaponAll  is not exist");
                }
            }
            MainMenuManager.GetInstance().UpdateBag(false);
        }
	}
}

public class MsgG2CWeaponLevelUpRes : Msg
{
    public byte state;
    public int aimGid;
    public int needGid;
    public byte person;

    public MsgG2CWeaponLevelUpRes()
    {
        m_Length = 0;
        m_ID = 1065;
    }

    public override void CopyNew(Msg m)
    {
        MsgG2CWeaponLevelUpRes msg = (MsgG2CWeaponLevelUpRes)m;
        this.state = msg.state;
        this.aimGid = msg.aimGid;
        this.needGid = msg.needGid;
        this.person = msg.person;
    }

    public override void UnPack(byte[] bs, int Pos, int Length)
    {
        base.UnPack(bs, Pos, Length);
        BeginUnPack(Pos);

        // The payload is state, target weapon id, consumed weapon id, then one more byte. All four
        // go to SetWpnIntensifyState unchanged.
        this.state = UnPackByte();
        this.aimGid = UnPackInt32();
        this.needGid = UnPackInt32();
        this.person = UnPackByte();

        EndUnPack();
    }

    public override void Excute()
    {
        base.Excute();

        MainMenuManager.GetInstance().SetWpnIntensifyState(state, aimGid, needGid, person);
    }
}

public class MsgG2CWeaponUpgradeRes : Msg
{
    public byte state;
    public int aimGid;

    public MsgG2CWeaponUpgradeRes()
    {
        m_Length = 0;
        m_ID = 1067;
    }

    public override void CopyNew(Msg m)
    {
        MsgG2CWeaponUpgradeRes msg = (MsgG2CWeaponUpgradeRes)m;
        this.state = msg.state;
        this.aimGid = msg.aimGid;
    }

    public override void UnPack(byte[] bs, int Pos, int Length)
    {
        base.UnPack(bs, Pos, Length);
        BeginUnPack(Pos);

        this.state = UnPackByte();
        this.aimGid = UnPackInt32();


        EndUnPack();
    }

    public override void Excute()
    {
        base.Excute();

        MainMenuManager.GetInstance().SetWpnPromoteState(state, aimGid);
    }

}

public class MsgG2CFittings : Msg { 
    public byte state;  // 0:获得，1:删除，2:部件属性发生改变,3：所有发送
	public byte fittingNum;
    public int[] fittingGid;		// 配件id	（全局ID）
    public int[] fittingLid; 	// 部件编号	
    public byte[] fittingLevel;			// 部件等级
    public int[] wpnGid;			// 装备到的武器的全局ID

    public MsgG2CFittings()
    {
        m_Length = 0;
        // 128 is the starting size. Because the count is a byte (0 to 255), a count of 200 grows
        // all four arrays to 200.
        fittingGid = new int[128];
        fittingLid = new int[128];
        fittingLevel = new byte[128];
        wpnGid = new int[128];

        m_ID = 1068;
    }

	public override void CopyNew(Msg m) {
	    MsgG2CFittings msg = (MsgG2CFittings)m;
		this.state = msg.state;
		this.fittingNum = msg.fittingNum;
		this.fittingGid = msg.fittingGid;
		this.fittingLid = msg.fittingLid;
		this.fittingLevel = msg.fittingLevel;
		this.wpnGid = msg.wpnGid;
    }

    public override void UnPack(byte[] bs, int Pos, int Length)
    {
        base.UnPack(bs, Pos, Length);
		BeginUnPack(Pos);
        this.state = UnPackByte();
		this.fittingNum = UnPackByte();
		if (fittingNum > fittingGid.Length)
		{
			System.Array.Resize(ref this.fittingGid, fittingNum);
			System.Array.Resize(ref this.fittingLid, fittingNum);
			System.Array.Resize(ref this.fittingLevel, fittingNum);
			System.Array.Resize(ref this.wpnGid, fittingNum);
		}
		for(int i =0;i< fittingNum;i++)
		{
            this.fittingGid[i] = UnPackInt32();
			// As with weapons, deletions (state 1) carry only the global id per fitting. Other
			// states add the list id, the level and the 32-bit id of the weapon the fitting is on.
			if(state !=1)
			{
                this.fittingLid[i] = UnPackInt32();
                this.fittingLevel[i] = UnPackByte();
                this.wpnGid[i] = UnPackInt32();
            }
		}
		EndUnPack();
    }

    public override void Excute() {
        base.Excute();
        
        // Fitting changes update StaticData.role_partAll only; this handler makes no menu call.
        if (state == 0)
        {
            for (int i = 0; i < fittingNum; i++)
            {
                // When an added id is already present, it is logged and skipped, and the old entry
                // is kept.
                if (StaticData.role_partAll.ContainsKey(fittingGid[i]))
                {
                    Debug.LogError("state=" + state + fittingGid[i] + "  cunzai");
                    continue;
                }
                PartAttrubute part = new PartAttrubute();
                part.ListId = fittingLid[i];
                part.Level = fittingLevel[i];
                part.WpnGid = wpnGid[i];
                StaticData.role_partAll.Add(fittingGid[i], part);
            }
        }
        else if (state == 1)
        {
            for (int i = 0; i < fittingNum; i++)
            {
                if (StaticData.role_partAll.ContainsKey(fittingGid[i]))
                {
                    StaticData.role_partAll.Remove(fittingGid[i]);
                }
                else
                {
                    Debug.LogError("state=" + state + fittingGid[i] + "  bucunzai");
                }

            }
        }
        else if (state == 2)
        {
            for (int i = 0; i < fittingNum; i++)
            {
                // A changed fitting is replaced with a new PartAttrubute. Unknown ids are logged
                // and not added.
                if (StaticData.role_partAll.ContainsKey(fittingGid[i]))
                {
                    StaticData.role_partAll.Remove(fittingGid[i]);
                    PartAttrubute part = new PartAttrubute();
                    part.ListId = fittingLid[i];
                    part.Level = fittingLevel[i];
                    part.WpnGid = wpnGid[i];
                    StaticData.role_partAll.Add(fittingGid[i], part);
                }
                else
                {
                    Debug.LogError("state=" + state + fittingGid[i] + "  bucunzai");
                }

            }
        }
        else if (state == 3)
        {
            // State 3 is a full resend: the dictionary is cleared and refilled without checking
            // for duplicate ids.
            StaticData.role_partAll.Clear();
            for (int i = 0; i < fittingNum; i++)
            {
                PartAttrubute part = new PartAttrubute();
                part.ListId = fittingLid[i];
                part.Level = fittingLevel[i];
                part.WpnGid = wpnGid[i];
                StaticData.role_partAll.Add(fittingGid[i], part);
            }
        }
    }
}

public class MsgG2CEquipFittingRes : Msg {
    public byte state;
	public int fittingGid;  // 配置全局id

	public MsgG2CEquipFittingRes()
	{
        m_Length = 0;

        m_ID = 1070;
	}
	
	public override void CopyNew(Msg m) {
	    MsgG2CEquipFittingRes msg = (MsgG2CEquipFittingRes)m;
        this.state = msg.state;
		this.fittingGid = msg.fittingGid;
	}
	
	public override void UnPack(byte[] bs, int Pos, int Length)
	{
        base.UnPack(bs, Pos, Length);
		BeginUnPack(Pos);

	    this.state = UnPackByte();
		this.fittingGid = UnPackInt32();

		EndUnPack();
	}
	
	public override void Excute() {
		base.Excute();
        // Only the state and fitting id go to the menu; this handler does not touch role_partAll.
        MainMenuManager.GetInstance().SetPartInlayState(state, fittingGid);
    }
}

public class MsgG2CTakeDownFittingRes : Msg {
    public byte state;
	public int wpnGid;  // 武器的全局
    public byte type;  // 部件镶嵌的槽:1,2,3,4
    public byte index;  // 位置索引:0左侧 1右侧

    public MsgG2CTakeDownFittingRes()
    {
        m_Length = 0;
        m_ID = 1072;
    }

    public override void CopyNew(Msg m) {
        MsgG2CTakeDownFittingRes msg = (MsgG2CTakeDownFittingRes)m;
        this.state = msg.state;
        this.wpnGid = msg.wpnGid;
        this.type = msg.type;
        this.index = msg.index;
    }

    public override void UnPack(byte[] bs, int Pos, int Length)
    {
        base.UnPack(bs, Pos, Length);
		BeginUnPack(Pos);

        this.state = UnPackByte();
        this.wpnGid = UnPackInt32();
		this.type = UnPackByte();
		this.index = UnPackByte();

		EndUnPack();
    }

    public override void Excute() {
		base.Excute();

        // The state, weapon id, slot and side go through unchanged to SetPartDismantleState.
        MainMenuManager.GetInstance().SetPartDismantleState(state,wpnGid,type,index);
	}
}

public class MsgG2CSaleFittingRes : Msg
{
    public byte state;
    public int partGid; // 部件全局ID
    public int coinNum;

    public MsgG2CSaleFittingRes()
    {
        m_Length = 0;
        m_ID = 1074;
    }

    public override void CopyNew(Msg m)
    {
        MsgG2CSaleFittingRes msg = (MsgG2CSaleFittingRes)m;
        this.state = msg.state;
        this.partGid = msg.partGid;
        this.coinNum = msg.coinNum;
    }

    public override void UnPack(byte[] bs, int Pos, int Length)
    {
        base.UnPack(bs, Pos, Length);
        BeginUnPack(Pos);

        this.state = UnPackByte();
        this.partGid = UnPackInt32();
        this.coinNum = UnPackInt32();

        EndUnPack();
    }

    public override void Excute()
    {
        base.Excute();
        // coinNum is passed along with the state; this handler does not change any coin value in
        // StaticData.
        MainMenuManager.GetInstance().SetPartSellState(state, partGid, coinNum);
    }
}
