/*
 * Holds the current online list as a single ARRAY field named list, declared with NChatInfo as its
 * element type.
 */
using System;
using UnityEngine;

//当前在线列表
public class NChatOnlineList : NDataObject
{
    public NChatOnlineList(UnityEngine.Object objectSrc = null) : base (null)
    {
        // Starts list as an empty ArrayList, so a new object stores a list rather than nothing.
        this.list = new System.Collections.ArrayList();
        structDefine.Add( new DataTypeDefine( DataTypeDefine.ARRAY , @"list" , 10 , typeof(NChatInfo) ,null)); //在线列表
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
