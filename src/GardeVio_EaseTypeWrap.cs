/*
 * Builds the Lua-side table for GardeVio.EaseType. Register opens an enum table on the given
 * LuaState, binds each name to a static getter callback, adds IntToEnum and then closes the table.
 * Each getter reads nothing from Lua; it pushes one fixed enum value and reports one result.
 * IntToEnum is the only entry that reads the Lua stack, turning a number into an EaseType. No
 * state is kept between calls.
 */
using System;
using LuaInterface;

/// <summary>
/// Exposes the enum GardeVio.EaseType to Lua as a table of read-only named values plus an IntToEnum
/// converter; every name registered here has a matching getter below.
/// </summary>
public class GardeVio_EaseTypeWrap
{
	/// <summary>
	/// Every RegVar and RegFunction call sits between BeginEnum and EndEnum, so each entry lands in
	/// the enum table that BeginEnum opens for typeof(GardeVio.EaseType).
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginEnum(typeof(GardeVio.EaseType));
		// The null third argument means there is no setter, so Lua sees the name as read-only. The
		// string is the key Lua code uses, and the getter passed with it decides the value, so a
		// mismatched pair would hand out a different member under that name.
		L.RegVar("Unset", get_Unset, null);
		L.RegVar("Linear", get_Linear, null);
		L.RegVar("InSine", get_InSine, null);
		L.RegVar("OutSine", get_OutSine, null);
		L.RegVar("InOutSine", get_InOutSine, null);
		L.RegVar("InQuad", get_InQuad, null);
		L.RegVar("OutQuad", get_OutQuad, null);
		L.RegVar("InOutQuad", get_InOutQuad, null);
		L.RegVar("InCubic", get_InCubic, null);
		L.RegVar("OutCubic", get_OutCubic, null);
		L.RegVar("InOutCubic", get_InOutCubic, null);
		L.RegVar("InQuart", get_InQuart, null);
		L.RegVar("OutQuart", get_OutQuart, null);
		L.RegVar("InOutQuart", get_InOutQuart, null);
		L.RegVar("InQuint", get_InQuint, null);
		L.RegVar("OutQuint", get_OutQuint, null);
		L.RegVar("InOutQuint", get_InOutQuint, null);
		L.RegVar("InExpo", get_InExpo, null);
		L.RegVar("OutExpo", get_OutExpo, null);
		L.RegVar("InOutExpo", get_InOutExpo, null);
		L.RegVar("InCirc", get_InCirc, null);
		L.RegVar("OutCirc", get_OutCirc, null);
		L.RegVar("InOutCirc", get_InOutCirc, null);
		L.RegVar("InElastic", get_InElastic, null);
		L.RegVar("OutElastic", get_OutElastic, null);
		L.RegVar("InOutElastic", get_InOutElastic, null);
		L.RegVar("InBack", get_InBack, null);
		L.RegVar("OutBack", get_OutBack, null);
		L.RegVar("InOutBack", get_InOutBack, null);
		L.RegVar("InBounce", get_InBounce, null);
		L.RegVar("OutBounce", get_OutBounce, null);
		L.RegVar("InOutBounce", get_InOutBounce, null);
		// The INTERNAL_ members are registered exactly like the others, so nothing here hides them
		// from Lua.
		L.RegVar("INTERNAL_Zero", get_INTERNAL_Zero, null);
		L.RegVar("INTERNAL_Custom", get_INTERNAL_Custom, null);
		// IntToEnum goes in through RegFunction rather than RegVar, so Lua calls it with a number
		// instead of reading it as a field.
		L.RegFunction("IntToEnum", IntToEnum);
		L.EndEnum();
	}

	/// <summary>
	/// MonoPInvokeCallback marks the method so native Lua code can call it through a LuaCSFunction
	/// delegate under ahead-of-time compilation; every callback below carries it for the same
	/// reason.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Unset(IntPtr L)
	{
		// ToLua.Push places the enum value on the Lua stack of state L. Nothing is read from the
		// stack, so any arguments Lua passed are ignored.
		ToLua.Push(L, GardeVio.EaseType.Unset);
		// Following the Lua C function convention, the return value is the count of results left
		// on the stack, here the single pushed value.
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Linear(IntPtr L)
	{
		ToLua.Push(L, GardeVio.EaseType.Linear);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_InSine(IntPtr L)
	{
		ToLua.Push(L, GardeVio.EaseType.InSine);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_OutSine(IntPtr L)
	{
		ToLua.Push(L, GardeVio.EaseType.OutSine);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_InOutSine(IntPtr L)
	{
		ToLua.Push(L, GardeVio.EaseType.InOutSine);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_InQuad(IntPtr L)
	{
		ToLua.Push(L, GardeVio.EaseType.InQuad);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_OutQuad(IntPtr L)
	{
		ToLua.Push(L, GardeVio.EaseType.OutQuad);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_InOutQuad(IntPtr L)
	{
		ToLua.Push(L, GardeVio.EaseType.InOutQuad);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_InCubic(IntPtr L)
	{
		ToLua.Push(L, GardeVio.EaseType.InCubic);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_OutCubic(IntPtr L)
	{
		ToLua.Push(L, GardeVio.EaseType.OutCubic);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_InOutCubic(IntPtr L)
	{
		ToLua.Push(L, GardeVio.EaseType.InOutCubic);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_InQuart(IntPtr L)
	{
		ToLua.Push(L, GardeVio.EaseType.InQuart);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_OutQuart(IntPtr L)
	{
		ToLua.Push(L, GardeVio.EaseType.OutQuart);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_InOutQuart(IntPtr L)
	{
		ToLua.Push(L, GardeVio.EaseType.InOutQuart);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_InQuint(IntPtr L)
	{
		ToLua.Push(L, GardeVio.EaseType.InQuint);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_OutQuint(IntPtr L)
	{
		ToLua.Push(L, GardeVio.EaseType.OutQuint);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_InOutQuint(IntPtr L)
	{
		ToLua.Push(L, GardeVio.EaseType.InOutQuint);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_InExpo(IntPtr L)
	{
		ToLua.Push(L, GardeVio.EaseType.InExpo);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_OutExpo(IntPtr L)
	{
		ToLua.Push(L, GardeVio.EaseType.OutExpo);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_InOutExpo(IntPtr L)
	{
		ToLua.Push(L, GardeVio.EaseType.InOutExpo);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_InCirc(IntPtr L)
	{
		ToLua.Push(L, GardeVio.EaseType.InCirc);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_OutCirc(IntPtr L)
	{
		ToLua.Push(L, GardeVio.EaseType.OutCirc);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_InOutCirc(IntPtr L)
	{
		ToLua.Push(L, GardeVio.EaseType.InOutCirc);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_InElastic(IntPtr L)
	{
		ToLua.Push(L, GardeVio.EaseType.InElastic);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_OutElastic(IntPtr L)
	{
		ToLua.Push(L, GardeVio.EaseType.OutElastic);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_InOutElastic(IntPtr L)
	{
		ToLua.Push(L, GardeVio.EaseType.InOutElastic);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_InBack(IntPtr L)
	{
		ToLua.Push(L, GardeVio.EaseType.InBack);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_OutBack(IntPtr L)
	{
		ToLua.Push(L, GardeVio.EaseType.OutBack);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_InOutBack(IntPtr L)
	{
		ToLua.Push(L, GardeVio.EaseType.InOutBack);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_InBounce(IntPtr L)
	{
		ToLua.Push(L, GardeVio.EaseType.InBounce);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_OutBounce(IntPtr L)
	{
		ToLua.Push(L, GardeVio.EaseType.OutBounce);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_InOutBounce(IntPtr L)
	{
		ToLua.Push(L, GardeVio.EaseType.InOutBounce);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_INTERNAL_Zero(IntPtr L)
	{
		ToLua.Push(L, GardeVio.EaseType.INTERNAL_Zero);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_INTERNAL_Custom(IntPtr L)
	{
		// The final getter works like all the others: one push and a result count of one.
		ToLua.Push(L, GardeVio.EaseType.INTERNAL_Custom);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IntToEnum(IntPtr L)
	{
		// lua_tonumber reads argument 1 as a double and gives 0 when it is missing or is not a
		// number or numeric string. The int cast truncates toward zero, so 2.9 becomes 2 and -2.9
		// becomes -2.
		int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
		// The cast does not check that the number names a member, so an integer with no matching
		// name still comes back as an EaseType holding that number.
		GardeVio.EaseType o = (GardeVio.EaseType)arg0;
		ToLua.Push(L, o);
		// One result: the converted value pushed just above.
		return 1;
	}
}
