/*
 * Lazy singleton that holds one shared Msg object for each registered message type id. Get creates
 * the instance on first use and fills m_MsgDic through RegMsg. GetMsg then returns the Msg for an
 * id, or logs and returns null if that id was never registered.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SendMsgMng
{
    private static SendMsgMng ms_Ptr = null;
    public IDictionary<Int32, Msg> m_MsgDic;
    /// <summary>
    /// An instance built directly through this public constructor has an empty dictionary until
    /// RegMsg is called on it.
    /// </summary>
    public SendMsgMng()
    {
        this.m_MsgDic = new Dictionary<Int32, Msg>();
    }

    public static SendMsgMng Get()
    {
        if (ms_Ptr == null)
        {
            ms_Ptr = new SendMsgMng();
            // RegMsg runs once per instance here. Calling it again on the same instance would
            // throw on the first id, because Dictionary.Add rejects existing keys.
            ms_Ptr.RegMsg();
        }
        return ms_Ptr;
    }
    public Msg GetMsg(int TypeID)
    {

        try
        {
            // A missing key raises KeyNotFoundException, which is caught below, so an unknown id
            // gives null instead of an exception.
            return m_MsgDic[TypeID];
        }
        catch (Exception e)
        {
            Debug.LogError("TypeID  error: " + e);
        }
        return null;
    }

    /// <summary>
    /// Registers 38 ids, each with its own new Msg. Lookup is by key, so the order of the blocks
    /// has no effect. A new message type needs one more block with an unused m_ID.
    /// </summary>
    public void RegMsg()
    {
        Msg msg = null;
        msg = new Msg(); ;
        // m_ID is also used as the dictionary key, so it must be set before Add.
        msg.m_ID = 1;
        this.m_MsgDic.Add(msg.m_ID, msg);

        msg = new Msg(); ;
        msg.m_ID = 1001;
        this.m_MsgDic.Add(msg.m_ID, msg);

        msg = new Msg(); ;
        msg.m_ID = 1004;
        this.m_MsgDic.Add(msg.m_ID, msg);

        msg = new Msg(); ;
        msg.m_ID = 1006;
        this.m_MsgDic.Add(msg.m_ID, msg);

        msg = new Msg();
        msg.m_ID = 1010;
        this.m_MsgDic.Add(msg.m_ID, msg);

        msg = new Msg();
        msg.m_ID = 1017;
        this.m_MsgDic.Add(msg.m_ID, msg);

        msg = new Msg();
        msg.m_ID = 1019;
        this.m_MsgDic.Add(msg.m_ID, msg);

        msg = new Msg();
        msg.m_ID = 1034;
        this.m_MsgDic.Add(msg.m_ID, msg);

        msg = new Msg();
        msg.m_ID = 1035;
        this.m_MsgDic.Add(msg.m_ID, msg);

        msg = new Msg();
        msg.m_ID = 1030;
        this.m_MsgDic.Add(msg.m_ID, msg);

        msg = new Msg();
        msg.m_ID = 1037;
        this.m_MsgDic.Add(msg.m_ID, msg);

        msg = new Msg();
        msg.m_ID = 1038;
        this.m_MsgDic.Add(msg.m_ID, msg);

        msg = new Msg();
        msg.m_ID = 1042;
        this.m_MsgDic.Add(msg.m_ID, msg);

        msg = new Msg();
        msg.m_ID = 1021;
        this.m_MsgDic.Add(msg.m_ID, msg);

        msg = new Msg();
        msg.m_ID = 1046;
        this.m_MsgDic.Add(msg.m_ID, msg);

        msg = new Msg();
        msg.m_ID = 1047;
        this.m_MsgDic.Add(msg.m_ID, msg);

        msg = new Msg();
        msg.m_ID = 1020;
        this.m_MsgDic.Add(msg.m_ID, msg);

        msg = new Msg();
        msg.m_ID = 1029;
        this.m_MsgDic.Add(msg.m_ID, msg);

        msg = new Msg();
        msg.m_ID = 1049;
        this.m_MsgDic.Add(msg.m_ID, msg);

        msg = new Msg();
        msg.m_ID = 1050;
        this.m_MsgDic.Add(msg.m_ID, msg);

        msg = new Msg();
        msg.m_ID = 1051;
        this.m_MsgDic.Add(msg.m_ID, msg);

        msg = new Msg();
        msg.m_ID = 1053;
        this.m_MsgDic.Add(msg.m_ID, msg);

        msg = new Msg();
        msg.m_ID = 1054;
        this.m_MsgDic.Add(msg.m_ID, msg);

        msg = new Msg();
        msg.m_ID = 1056;
        this.m_MsgDic.Add(msg.m_ID, msg);

        msg = new Msg();
        msg.m_ID = 1057;
        this.m_MsgDic.Add(msg.m_ID, msg);

        msg = new Msg();
        msg.m_ID = 1059;
        this.m_MsgDic.Add(msg.m_ID, msg);

        msg = new Msg();
        msg.m_ID = 1061;
        this.m_MsgDic.Add(msg.m_ID, msg);

        msg = new Msg();
        msg.m_ID = 1064;
        this.m_MsgDic.Add(msg.m_ID, msg);

        msg = new Msg();
        msg.m_ID = 1066;
        this.m_MsgDic.Add(msg.m_ID, msg);

        msg = new Msg();
        msg.m_ID = 1069;
        this.m_MsgDic.Add(msg.m_ID, msg);

        msg = new Msg();
        msg.m_ID = 1071;
        this.m_MsgDic.Add(msg.m_ID, msg);

        msg = new Msg();
        msg.m_ID = 1073;
        this.m_MsgDic.Add(msg.m_ID, msg);

        msg = new Msg();
        msg.m_ID = 1078;
        this.m_MsgDic.Add(msg.m_ID, msg);

        msg = new Msg();
        msg.m_ID = 1080;
        this.m_MsgDic.Add(msg.m_ID, msg);

        msg = new Msg();
        msg.m_ID = 1081;
        this.m_MsgDic.Add(msg.m_ID, msg);

        msg = new Msg();
        msg.m_ID = 1082;
        this.m_MsgDic.Add(msg.m_ID, msg);

        msg = new Msg();
        msg.m_ID = 1083;
        this.m_MsgDic.Add(msg.m_ID, msg);

        // Any block added after this one follows the same pattern; reusing an id would make Get
        // throw when it first builds the instance.
        msg = new Msg();
        msg.m_ID = 1084;
        this.m_MsgDic.Add(msg.m_ID, msg);
    }
}
