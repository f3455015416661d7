/*
 * Describes one room entry with a string roomid and int tableid and onlinenum fields, each read
 * and written by key through GET and SET.
 */
using System;
using UnityEngine;

public class NRoomInfo : NDataObject
{
    public NRoomInfo(UnityEngine.Object objectSrc = null) : base (null)
    {
        structDefine.Add( new DataTypeDefine( DataTypeDefine.STRING , @"roomid" , 0 , null ,null)); //房间guid
        structDefine.Add( new DataTypeDefine( DataTypeDefine.INT , @"tableid" , 0 , null ,null)); //桌位id
        structDefine.Add( new DataTypeDefine( DataTypeDefine.INT , @"onlinenum" , 0 , null ,null)); //在线人数
    }
    //属性	
    public string roomid
    {
        get
        {
            return (string)GET("roomid", System.String.Empty);
        }
        set
        {
            SET("roomid", value);
        }
    }
    public int tableid
    {
        get
        {
            return (int)GET("tableid", 0);
        }
        set
        {
            SET("tableid", value);
        }
    }
    public uint onlinenum
    {
        get
        {
            // The setter stores a uint while the fallback is an int 0, and direct unboxing needs
            // the exact type. The value is therefore widened with Convert.ToInt64 before the uint
            // cast, so an unset field gives 0 to 0L to 0u.
            return (uint)Convert.ToInt64(GET("onlinenum", 0));
        }
        set
        {
            SET("onlinenum", value);
        }
    }
}
