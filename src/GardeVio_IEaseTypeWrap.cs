/*
 * Builds the Lua-side table for GardeVio.IEaseType using the same steps as the EaseType wrapper:
 * open the enum table, bind each name to a read-only getter, add IntToEnum and close the table.
 * Each getter pushes one fixed IEaseType value and returns a result count of one. Only IntToEnum
 * reads an argument, converting a Lua number to IEaseType without a range check. The two wrappers
 * share no state; each Register call stands alone against the LuaState it receives.
 */
using System;
using LuaInterface;

/// <summary>
/// Exposes the separate enum GardeVio.IEaseType to Lua in the same way; its names are lower-camel
/// and its member order differs from EaseType, so the two enums' numbers cannot be assumed to line
/// up.
/// </summary>
public class GardeVio_IEaseTypeWrap
{
	/// <summary>
	/// Called with the LuaState that scripts run in. It only adds entries and keeps no reference to
	/// L after it returns.
	/// </summary>
	public static void Register(LuaState L)
	{
		// BeginEnum keyed by typeof(GardeVio.IEaseType) opens the table that the registrations
		// below fill, and EndEnum closes it, so every RegVar and RegFunction must stay between the
		// two.
		L.BeginEnum(typeof(GardeVio.IEaseType));
		// Each name string is what Lua code reads; it need not match the C# member spelling,
		// though here it does. The null setter makes the entry read-only from Lua.
		L.RegVar("easeInQuad", get_easeInQuad, null);
		L.RegVar("easeOutQuad", get_easeOutQuad, null);
		L.RegVar("easeInOutQuad", get_easeInOutQuad, null);
		L.RegVar("easeInCubic", get_easeInCubic, null);
		L.RegVar("easeOutCubic", get_easeOutCubic, null);
		L.RegVar("easeInOutCubic", get_easeInOutCubic, null);
		L.RegVar("easeInQuart", get_easeInQuart, null);
		L.RegVar("easeOutQuart", get_easeOutQuart, null);
		L.RegVar("easeInOutQuart", get_easeInOutQuart, null);
		L.RegVar("easeInQuint", get_easeInQuint, null);
		L.RegVar("easeOutQuint", get_easeOutQuint, null);
		L.RegVar("easeInOutQuint", get_easeInOutQuint, null);
		L.RegVar("easeInSine", get_easeInSine, null);
		L.RegVar("easeOutSine", get_easeOutSine, null);
		L.RegVar("easeInOutSine", get_easeInOutSine, null);
		L.RegVar("easeInExpo", get_easeInExpo, null);
		L.RegVar("easeOutExpo", get_easeOutExpo, null);
		L.RegVar("easeInOutExpo", get_easeInOutExpo, null);
		L.RegVar("easeInCirc", get_easeInCirc, null);
		L.RegVar("easeOutCirc", get_easeOutCirc, null);
		L.RegVar("easeInOutCirc", get_easeInOutCirc, null);
		// linear, spring and punch break the ease-prefixed naming, so Lua code reading them has to
		// use these names exactly as registered.
		L.RegVar("linear", get_linear, null);
		L.RegVar("spring", get_spring, null);
		L.RegVar("easeInBounce", get_easeInBounce, null);
		L.RegVar("easeOutBounce", get_easeOutBounce, null);
		L.RegVar("easeInOutBounce", get_easeInOutBounce, null);
		L.RegVar("easeInBack", get_easeInBack, null);
		L.RegVar("easeOutBack", get_easeOutBack, null);
		L.RegVar("easeInOutBack", get_easeInOutBack, null);
		L.RegVar("easeInElastic", get_easeInElastic, null);
		L.RegVar("easeOutElastic", get_easeOutElastic, null);
		L.RegVar("easeInOutElastic", get_easeInOutElastic, null);
		// punch is the last named entry. A member added to IEaseType needs both a RegVar line here
		// and a getter below before Lua can read it by name, though IntToEnum can still produce it
		// from its number.
		L.RegVar("punch", get_punch, null);
		// Registered with RegFunction, so Lua invokes it with an argument instead of reading it as
		// a value.
		L.RegFunction("IntToEnum", IntToEnum);
		L.EndEnum();
	}

	/// <summary>
	/// MonoPInvokeCallback lets native Lua call this static method through a LuaCSFunction delegate
	/// when code is compiled ahead of time; the other callbacks here rely on it the same way.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_easeInQuad(IntPtr L)
	{
		// Pushes the fixed value onto the stack of L and reads no arguments.
		ToLua.Push(L, GardeVio.IEaseType.easeInQuad);
		// The return value tells Lua how many results were pushed, here one.
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_easeOutQuad(IntPtr L)
	{
		ToLua.Push(L, GardeVio.IEaseType.easeOutQuad);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_easeInOutQuad(IntPtr L)
	{
		ToLua.Push(L, GardeVio.IEaseType.easeInOutQuad);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_easeInCubic(IntPtr L)
	{
		ToLua.Push(L, GardeVio.IEaseType.easeInCubic);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_easeOutCubic(IntPtr L)
	{
		ToLua.Push(L, GardeVio.IEaseType.easeOutCubic);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_easeInOutCubic(IntPtr L)
	{
		ToLua.Push(L, GardeVio.IEaseType.easeInOutCubic);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_easeInQuart(IntPtr L)
	{
		ToLua.Push(L, GardeVio.IEaseType.easeInQuart);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_easeOutQuart(IntPtr L)
	{
		ToLua.Push(L, GardeVio.IEaseType.easeOutQuart);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_easeInOutQuart(IntPtr L)
	{
		ToLua.Push(L, GardeVio.IEaseType.easeInOutQuart);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_easeInQuint(IntPtr L)
	{
		ToLua.Push(L, GardeVio.IEaseType.easeInQuint);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_easeOutQuint(IntPtr L)
	{
		ToLua.Push(L, GardeVio.IEaseType.easeOutQuint);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_easeInOutQuint(IntPtr L)
	{
		ToLua.Push(L, GardeVio.IEaseType.easeInOutQuint);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_easeInSine(IntPtr L)
	{
		ToLua.Push(L, GardeVio.IEaseType.easeInSine);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_easeOutSine(IntPtr L)
	{
		ToLua.Push(L, GardeVio.IEaseType.easeOutSine);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_easeInOutSine(IntPtr L)
	{
		ToLua.Push(L, GardeVio.IEaseType.easeInOutSine);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_easeInExpo(IntPtr L)
	{
		ToLua.Push(L, GardeVio.IEaseType.easeInExpo);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_easeOutExpo(IntPtr L)
	{
		ToLua.Push(L, GardeVio.IEaseType.easeOutExpo);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_easeInOutExpo(IntPtr L)
	{
		ToLua.Push(L, GardeVio.IEaseType.easeInOutExpo);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_easeInCirc(IntPtr L)
	{
		ToLua.Push(L, GardeVio.IEaseType.easeInCirc);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_easeOutCirc(IntPtr L)
	{
		ToLua.Push(L, GardeVio.IEaseType.easeOutCirc);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_easeInOutCirc(IntPtr L)
	{
		ToLua.Push(L, GardeVio.IEaseType.easeInOutCirc);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_linear(IntPtr L)
	{
		ToLua.Push(L, GardeVio.IEaseType.linear);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_spring(IntPtr L)
	{
		ToLua.Push(L, GardeVio.IEaseType.spring);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_easeInBounce(IntPtr L)
	{
		ToLua.Push(L, GardeVio.IEaseType.easeInBounce);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_easeOutBounce(IntPtr L)
	{
		ToLua.Push(L, GardeVio.IEaseType.easeOutBounce);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_easeInOutBounce(IntPtr L)
	{
		ToLua.Push(L, GardeVio.IEaseType.easeInOutBounce);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_easeInBack(IntPtr L)
	{
		ToLua.Push(L, GardeVio.IEaseType.easeInBack);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_easeOutBack(IntPtr L)
	{
		ToLua.Push(L, GardeVio.IEaseType.easeOutBack);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_easeInOutBack(IntPtr L)
	{
		ToLua.Push(L, GardeVio.IEaseType.easeInOutBack);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_easeInElastic(IntPtr L)
	{
		ToLua.Push(L, GardeVio.IEaseType.easeInElastic);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_easeOutElastic(IntPtr L)
	{
		ToLua.Push(L, GardeVio.IEaseType.easeOutElastic);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_easeInOutElastic(IntPtr L)
	{
		ToLua.Push(L, GardeVio.IEaseType.easeInOutElastic);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_punch(IntPtr L)
	{
		// Same shape as every getter above: push the one value and report one result.
		ToLua.Push(L, GardeVio.IEaseType.punch);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IntToEnum(IntPtr L)
	{
		// Argument 1 goes through lua_tonumber, which yields 0 for nil or non-numeric input, so a
		// call with no argument produces the value 0. The double-to-int cast drops the fraction,
		// so 5.99 becomes 5.
		int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
		// Nothing is validated, so a number such as 1000 that names no member still becomes an
		// IEaseType, and comparing it with the named values finds no match.
		GardeVio.IEaseType o = (GardeVio.IEaseType)arg0;
		ToLua.Push(L, o);
		// Exactly one result, the value pushed on the line above.
		return 1;
	}
}
