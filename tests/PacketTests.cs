/*
 * Checks the packet classes built on NDataObject. Each lists its fields in structDefine as type
 * code and name, and its properties read and write by key through GET and SET, with defaults when
 * nothing was set. Defs flattens a definition into 'type name' pairs, so field order and codes can
 * be compared as one string.
 */
using System.Linq;
using GardeVio;
using Xunit;

public class PacketTests
{
    static string Defs(NDataObject packet)
    {
        return string.Join(",", packet.structDefine.Select(d => d.type + " " + d.name));
    }

    [Fact]
    public void ChatLoginWritesTypedValuesUnderTheDefinedKeys()
    {
        // nickname is declared but never set, so GET gives null for it while uid and pkey return
        // what the initializer stored.
        ChatLogin login = new ChatLogin { uid = 7, username = "ann", pkey = "k1" };
        Assert.Equal("3 uid,8 username,8 nickname,8 pkey", Defs(login));
        Assert.Equal(7, login.GET("uid", null));
        Assert.Equal("k1", login.GET("pkey", null));
        Assert.Null(login.GET("nickname", null));
    }

    [Fact]
    public void NChatInfoPlaceholderUidCountsOncePerInstance()
    {
        NChatInfo a = new NChatInfo();
        Assert.Equal("3 uid,6 golds,7 online,8 roomid,3 tableid", Defs(a));
        // vip is absent from structDefine and nickname is absent from this definition, yet both
        // still have defaults.
        Assert.Equal((0UL, true, "", 0, ""), (a.golds, a.online, a.roomid, a.vip, a.nickname));
        // An unset uid yields a placeholder above 1000000000. It stays the same on later reads of
        // that instance, and the next new instance gets one more, so the counter moves once per
        // instance, not per read.
        int first = a.uid;
        Assert.True(first > 1000000000);
        Assert.Equal(first, a.uid);
        // golds is a ulong and keeps 5000000000, beyond int range.
        NChatInfo named = new NChatInfo { uid = 42, golds = 5000000000UL };
        Assert.Equal((42, 5000000000UL), (named.uid, named.golds));
        Assert.Equal(first + 1, new NChatInfo().uid);
    }

    [Fact]
    public void NChatMsgKeepsTypeAsAByte()
    {
        NChatMsg msg = new NChatMsg();
        Assert.Equal(DataTypeDefine.BYTE + " type,3 fromid,8 fromname,8 fromnick,3 toid,8 toname,8 tonick,8 msg", Defs(msg));
        Assert.Equal(NChatMsg.TYPE_WORLD, msg.type);
        Assert.Equal((0, "", 0), (msg.toid, msg.fromnick, msg.result));
        Assert.Null(msg.msg);
        // TYPE_BLOCK reads back as 255, so type is held as a byte. SET with null brings back
        // TYPE_WORLD, and GET returns a byte, not an int.
        msg.type = NChatMsg.TYPE_BLOCK;
        Assert.Equal(255, msg.type);
        msg.SET("type", null);
        Assert.Equal(NChatMsg.TYPE_WORLD, msg.type);
        Assert.IsType<byte>(msg.GET("type", null));
    }

    [Fact]
    public void ListsStartEmptyAndNameTheirElementClass()
    {
        NChatOnlineList online = new NChatOnlineList();
        NRoomList rooms = new NRoomList();
        Assert.Empty(online.list);
        Assert.Empty(rooms.list);
        DataTypeDefine def = online.structDefine.Single();
        // A list is a single ARRAY entry named list with length 10, whose clazz names the element
        // type.
        Assert.Equal((DataTypeDefine.ARRAY, "list", 10, typeof(NChatInfo)), (def.type, def.name, def.length, def.clazz));
        Assert.Equal(typeof(NRoomInfo), rooms.structDefine.Single().clazz);
    }

    [Fact]
    public void NRoomInfoReadsOnlinenumFromIntOrUint()
    {
        NRoomInfo room = new NRoomInfo();
        Assert.Equal("8 roomid,3 tableid,3 onlinenum", Defs(room));
        Assert.Equal((0u, "", 0), (room.onlinenum, room.roomid, room.tableid));
        // SET with an int converts it to the uint property, and 4000000000 stays exact even though
        // it is beyond int range.
        room.SET("onlinenum", 12);
        Assert.Equal(12u, room.onlinenum);
        room.onlinenum = 4000000000u;
        Assert.Equal(4000000000u, room.onlinenum);
    }

    [Fact]
    public void RoomInfoSwapsTheSecondAndThirdCharacterOfSorttableid()
    {
        // 'abcd' reads back as 'acbd': the characters at index 1 and 2 change places. maxBuyIn
        // holds a long beyond int range.
        RoomInfo room = new RoomInfo { sorttableid = "abcd", tableid = "t9", maxBuyIn = 5000000000L };
        Assert.Equal(("acbd", "t9", 5000000000L), (room.sorttableid, room.tableid, room.maxBuyIn));
    }

    // Unset tableid/sorttableid/smallBlind threw InvalidCastException.
    [Fact]
    public void RoomInfoGivesDefaultsOfThePropertyType()
    {
        RoomInfo room = new RoomInfo();
        // Each unset property returns its own type's default: empty strings for tableid and
        // sorttableid, zero for the numbers.
        Assert.Equal(("", "", 0L, 0L, 0), (room.tableid, room.sorttableid, room.smallBlind, room.minBuyIn, room.onlinenum));
    }
}
