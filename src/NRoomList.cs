/*
 * Holds the current room list as a single ARRAY field named list, declared with NRoomInfo as its
 * element type.
 */
using System;
using UnityEngine;

//当前房间列表
public class NRoomList : NDataObject
{
    public NRoomList(UnityEngine.Object objectSrc = null) : base (null)
    {
        // Starts list as an empty ArrayList, so a new object stores a list rather than nothing.
        this.list = new System.Collections.ArrayList();
        structDefine.Add( new DataTypeDefine( DataTypeDefine.ARRAY , @"list" , 10 , typeof(NRoomInfo) ,null)); //房间记录列表(不含玩家和机器人)
    }
    //属性
    public System.Collections.ArrayList  list
    {
        get
        {
            return (System.Collections.ArrayList)GET("list", null);
        }
        set
        {
            SET("list", value);
        }
    }
}
