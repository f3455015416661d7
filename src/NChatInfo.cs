/*
 * Holds one chat participant's fields in the NDataObject key store, reading each through GET with
 * a per-key default and writing through SET. The constructor seeds golds, online, roomid and
 * tableid, then registers type entries for uid, golds, online, roomid and tableid. The remaining
 * properties use the same store without registered entries.
 */
using System;
using UnityEngine;

public class NChatInfo : NDataObject
{
	public NChatInfo() : base(null)
	{
		golds = 0 ;
		online = true ;
		roomid = string.Empty;
		tableid = 0;

		structDefine.Add(new DataTypeDefine(DataTypeDefine.INT, "uid", 0));
		structDefine.Add(new DataTypeDefine(6, "golds", 0));
		structDefine.Add(new DataTypeDefine(7, "online", 0));
		structDefine.Add(new DataTypeDefine(DataTypeDefine.STRING, "roomid", 0));
		structDefine.Add(new DataTypeDefine(DataTypeDefine.INT, "tableid", 0));
		
	}

    /// <summary>
    /// Static and shared by every instance, so each object lacking a uid takes the next value, the
    /// first being 1000000001.
    /// </summary>
    private static int fakeuid = 1000000000;
    public int uid {
		get { 
            //玩家刚进服务器uid会为空,免登陆跳过大厅会出现这种情况的,先给uid赋一个临时的自增值
            if (GET("uid", null) == null)
            {
                // Storing the value means later reads return the same uid instead of incrementing
                // again.
                uid = fakeuid = fakeuid + 1;
            }
            return (int)GET("uid", 0);
		}
		set {SET("uid",value);}
	}

	public UInt64 golds {
		get {return (UInt64)GET("golds", 0);}
		set {SET("golds",value);}
	}

	public bool online {
        // An absent key reads as online.
        get { return (bool)GET("online", true); }
        set {SET("online",value);}
	}

	public string roomid {
		get {return (string)GET("roomid", string.Empty);}
		set {SET("roomid",value);}
	}

	public int tableid {
		get {return (int)GET("tableid", 0);}
		set {SET("tableid",value);}
	}

	public int cmd {
		get {return (int)GET("cmd", 0);}
		set {SET("cmd",value);}
	}

	public int rid {
		get {return (int)GET("rid", 0);}
		set {SET("rid",value);}
	}

	public int id {
		get {return (int)GET("id", 0);}
		set {SET("id",value);}
	}

	public string headImageUrl {
		get {return (string)GET("headImageUrl", string.Empty);}
		set {SET("headImageUrl",value);}
	}

	public int vip {
		get {return (int)GET("vip", 0);}
		set {SET("vip",value);}
	}

	public int gametype {
		get {return (int)GET("gametype", 0);}
		set {SET("gametype",value);}
	}

	public string nickname {
		get {return (string)GET("nickname", string.Empty);}
		set {SET("nickname",value);}
	}

	public string username {
		get {return (string)GET("username", string.Empty);}
		set {SET("username",value);}
	}

	public int level {
		get {return (int)GET("level", 0);}
		set {SET("level",value);}
	}

}
