/*
 * Defines a chat message record: byte codes for its message kinds, eight field definitions
 * registered in structDefine, and typed properties that read and write each field by its string
 * key through GET and SET. The constructor gives fields starting values before registering the
 * definitions. A new message is therefore a world message with zero ids and empty names, and msg
 * stays unassigned.
 */
using System;
using UnityEngine;

public class NChatMsg : NDataObject
{
    /// <summary>
    /// Kind codes stored in the type field: the chat kinds use 0 to 3, and the result, broadcast,
    /// GM, jackpot and block kinds use 200 to 204 and 255.
    /// </summary>
    public const byte TYPE_ALL      = 2;     //全体玩家
    public const byte TYPE_WORLD    = 1;    //普通世界聊天，出现在世界聊天框
    public const byte TYPE_PRIVATE  = 0;    //私聊聊天信息，出现在密聊聊天框
    public const byte TYPE_ROOM     = 3;    //房间内消息
    public const byte TYPE_RESULT_SYSTEM    = 200;  //系统(好友)战绩
    public const byte TYPE_RESULT_BROADCAST = 201;  //全服战绩
    public const byte TYPE_GAME_BROADCAST   = 203;  //游戏中广播消息，不出现在任何聊天框，出现在游戏正下方
    public const byte TYPE_JACKPOT          = 204;  //jp消息
    public const byte TYPE_GM               = 202;  //gm消息
    public const byte TYPE_BLOCK            = 255;  //被屏蔽消息,用于超时内容, 包括超VIP等级的内容

    public NChatMsg(UnityEngine.Object objectSrc = null) : base (null)
    {
        // These assignments go through the property setters, so SET runs on each key before
        // structDefine has any entries.
        type = TYPE_WORLD;
        toid = 0;
        tonick = String.Empty;
        toname = String.Empty;
        fromid = 0;
        fromname = String.Empty;
        fromnick = String.Empty;

        structDefine.Add(new DataTypeDefine(DataTypeDefine.BYTE, @"type", 0, null, null)); //消息类型(0-私聊,1-常规聊天,2-全员消息,3-房间消息,200-对局结束战绩)
        structDefine.Add(new DataTypeDefine(DataTypeDefine.INT, @"fromid", 0, null, null)); //发送人id
        structDefine.Add(new DataTypeDefine(DataTypeDefine.STRING, @"fromname", 0, null, null)); //发送人姓名
        structDefine.Add(new DataTypeDefine(DataTypeDefine.STRING, @"fromnick", 0, null, null)); //发送人昵称
        structDefine.Add(new DataTypeDefine(DataTypeDefine.INT, @"toid", 0, null, null)); //接受人id (若为0则发送者和接受者为同一人)
        structDefine.Add(new DataTypeDefine(DataTypeDefine.STRING, @"toname", 0, null, null)); //接受人姓名
        structDefine.Add(new DataTypeDefine(DataTypeDefine.STRING, @"tonick", 0, null, null)); //接受人昵称
        structDefine.Add(new DataTypeDefine(DataTypeDefine.STRING, @"msg", 0, null, null)); //消息内容
    }

    //属性
    public byte type
    {
        get 
        {
            // When GET with a null fallback yields null, TYPE_WORLD is written first, so the cast
            // below reads a stored byte and later reads find it stored.
            if (GET ("type",null) == null)
            {
                SET ("type" , TYPE_WORLD);
            }
            return (byte)GET ("type",TYPE_WORLD);	
        }
        set 
        {
            SET ("type" , value); 
        }
    }
    public int fromid
    {
        get
        {
            // The cast needs the object GET returns to be a boxed int, which both the int setter
            // and the 0 fallback supply.
            return (int)GET("fromid", 0);
        }
        set
        {
            SET("fromid", value);
        }
    }
    public string fromnick
    {
        get
        {
            return (string)GET("fromnick", System.String.Empty);
        }
        set
        {
            SET("fromnick", value);
        }
    }
    public string fromname
    {
        get
        {
            return (string)GET("fromname", System.String.Empty);
        }
        set
        {
            SET("fromname", value);
        }
    }
    public string tonick
    {
        get
        {
            return (string)GET("tonick", System.String.Empty);
        }
        set
        {
            SET("tonick", value);
        }
    }
    public string toname
    {
        get
        {
            return (string)GET("toname", System.String.Empty);
        }
        set
        {
            SET("toname", value);
        }
    }
    public int toid
    {
        get
        {
            return (int)GET("toid", 0);
        }
        set
        {
            SET("toid", value);
        }
    }
    public string msg
    {
        get
        {
            // Passes null as the fallback where the other string getters pass String.Empty, and
            // the constructor never assigns msg, so readers of a new message may get null.
            return (string)GET("msg", null);
        }
        set
        {
            SET("msg", value);
        }
    }
    public int result
    {
        get
        {
            return (int)GET("result", 0);
        }
        set
        {
            SET("result", value);
        }
    }
}
