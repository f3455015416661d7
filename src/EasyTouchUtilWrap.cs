/*
 * Exposes the static EasyTouchUtil API to Lua through the ToLua binding layer. Register declares
 * the class, its functions, two static handler properties and a delegate constructor on a
 * LuaState. Each callback reads its arguments off the Lua stack, calls the matching static member
 * and pushes any result back. It returns the number of values it pushed and turns any thrown
 * exception into a Lua error through toluaL_exception. Handler arguments may be a Lua function,
 * which DelegateFactory wraps into an EasyTouchHandler, or an existing delegate object.
 */
using System;
using UnityEngine;
using LuaInterface;

public class EasyTouchUtilWrap
{
	public static void Register(LuaState L)
	{
		// Register must be called with BeginClass and EndClass around the registrations, so every
		// name below lands in the EasyTouchUtil class table.
		L.BeginClass(typeof(EasyTouchUtil), typeof(System.Object));
		L.RegFunction("Init", Init);
		L.RegFunction("AddTouchUp", AddTouchUp);
		L.RegFunction("RemoveTouchUp", RemoveTouchUp);
		L.RegFunction("AddTouchDown", AddTouchDown);
		L.RegFunction("RemoveTouchDown", RemoveTouchDown);
		L.RegFunction("Release", Release);
		// Lua's New maps to _CreateEasyTouchUtil, and __tostring uses ToLua's generic
		// object-to-string conversion.
		L.RegFunction("New", _CreateEasyTouchUtil);
		L.RegFunction("__tostring", ToLua.op_ToString);
		// RegVar pairs a getter and a setter, so Lua reads and assigns onTouchUp and onTouchDown
		// as if they were fields.
		L.RegVar("onTouchUp", get_onTouchUp, set_onTouchUp);
		L.RegVar("onTouchDown", get_onTouchDown, set_onTouchDown);
		// Lets Lua build an EasyTouchHandler delegate itself, as EasyTouchHandler(func) or
		// EasyTouchHandler(func, self).
		L.RegFunction("EasyTouchHandler", EasyTouchUtil_EasyTouchHandler);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateEasyTouchUtil(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			// Only the zero-argument form is accepted; any argument at all raises an error naming
			// EasyTouchUtil.New.
			if (count == 0)
			{
				EasyTouchUtil obj = new EasyTouchUtil();
				ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: EasyTouchUtil.New");
			}
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Init(IntPtr L)
	{
		try
		{
			// CheckArgsCount raises a Lua error if the caller passes any arguments.
			ToLua.CheckArgsCount(L, 0);
			EasyTouchUtil.Init();
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int AddTouchUp(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			EasyTouchUtil.EasyTouchHandler arg0 = null;
			LuaTypes funcType2 = LuaDLL.lua_type(L, 1);

			// A non-function argument must already be an EasyTouchHandler object, or CheckObject
			// raises an error.
			if (funcType2 != LuaTypes.LUA_TFUNCTION)
			{
				 arg0 = (EasyTouchUtil.EasyTouchHandler)ToLua.CheckObject(L, 1, typeof(EasyTouchUtil.EasyTouchHandler));
			}
			else
			{
				LuaFunction func = ToLua.ToLuaFunction(L, 1);
				// A Lua function is wrapped in a new delegate on every call, so two calls with the
				// same function get separate delegate objects.
				arg0 = DelegateFactory.CreateDelegate(typeof(EasyTouchUtil.EasyTouchHandler), func) as EasyTouchUtil.EasyTouchHandler;
			}

			EasyTouchUtil.AddTouchUp(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int RemoveTouchUp(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			EasyTouchUtil.EasyTouchHandler arg0 = null;
			LuaTypes funcType2 = LuaDLL.lua_type(L, 1);

			if (funcType2 != LuaTypes.LUA_TFUNCTION)
			{
				 arg0 = (EasyTouchUtil.EasyTouchHandler)ToLua.CheckObject(L, 1, typeof(EasyTouchUtil.EasyTouchHandler));
			}
			else
			{
				// RemoveTouchUp gets a delegate built during this call, so removal depends on how
				// it compares with the one given to AddTouchUp.
				LuaFunction func = ToLua.ToLuaFunction(L, 1);
				arg0 = DelegateFactory.CreateDelegate(typeof(EasyTouchUtil.EasyTouchHandler), func) as EasyTouchUtil.EasyTouchHandler;
			}

			EasyTouchUtil.RemoveTouchUp(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int AddTouchDown(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			EasyTouchUtil.EasyTouchHandler arg0 = null;
			LuaTypes funcType2 = LuaDLL.lua_type(L, 1);

			if (funcType2 != LuaTypes.LUA_TFUNCTION)
			{
				 arg0 = (EasyTouchUtil.EasyTouchHandler)ToLua.CheckObject(L, 1, typeof(EasyTouchUtil.EasyTouchHandler));
			}
			else
			{
				LuaFunction func = ToLua.ToLuaFunction(L, 1);
				arg0 = DelegateFactory.CreateDelegate(typeof(EasyTouchUtil.EasyTouchHandler), func) as EasyTouchUtil.EasyTouchHandler;
			}

			// Same argument handling as AddTouchUp, but the handler goes to AddTouchDown.
			EasyTouchUtil.AddTouchDown(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int RemoveTouchDown(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			EasyTouchUtil.EasyTouchHandler arg0 = null;
			LuaTypes funcType2 = LuaDLL.lua_type(L, 1);

			if (funcType2 != LuaTypes.LUA_TFUNCTION)
			{
				 arg0 = (EasyTouchUtil.EasyTouchHandler)ToLua.CheckObject(L, 1, typeof(EasyTouchUtil.EasyTouchHandler));
			}
			else
			{
				LuaFunction func = ToLua.ToLuaFunction(L, 1);
				arg0 = DelegateFactory.CreateDelegate(typeof(EasyTouchUtil.EasyTouchHandler), func) as EasyTouchUtil.EasyTouchHandler;
			}

			EasyTouchUtil.RemoveTouchDown(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Release(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			// Takes no arguments and pushes nothing, so it returns 0.
			EasyTouchUtil.Release();
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_onTouchUp(IntPtr L)
	{
		try
		{
			// One value is pushed, so the callback returns 1.
			ToLua.Push(L, EasyTouchUtil.onTouchUp);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_onTouchDown(IntPtr L)
	{
		try
		{
			ToLua.Push(L, EasyTouchUtil.onTouchDown);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_onTouchUp(IntPtr L)
	{
		try
		{
			EasyTouchUtil.EasyTouchHandler arg0 = null;
			// The assigned value is read from stack index 2; index 1 is not read here.
			LuaTypes funcType2 = LuaDLL.lua_type(L, 2);

			if (funcType2 != LuaTypes.LUA_TFUNCTION)
			{
				 arg0 = (EasyTouchUtil.EasyTouchHandler)ToLua.CheckObject(L, 2, typeof(EasyTouchUtil.EasyTouchHandler));
			}
			else
			{
				LuaFunction func = ToLua.ToLuaFunction(L, 2);
				arg0 = DelegateFactory.CreateDelegate(typeof(EasyTouchUtil.EasyTouchHandler), func) as EasyTouchUtil.EasyTouchHandler;
			}

			// The field is set directly instead of going through AddTouchUp.
			EasyTouchUtil.onTouchUp = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_onTouchDown(IntPtr L)
	{
		try
		{
			EasyTouchUtil.EasyTouchHandler arg0 = null;
			LuaTypes funcType2 = LuaDLL.lua_type(L, 2);

			if (funcType2 != LuaTypes.LUA_TFUNCTION)
			{
				 arg0 = (EasyTouchUtil.EasyTouchHandler)ToLua.CheckObject(L, 2, typeof(EasyTouchUtil.EasyTouchHandler));
			}
			else
			{
				LuaFunction func = ToLua.ToLuaFunction(L, 2);
				arg0 = DelegateFactory.CreateDelegate(typeof(EasyTouchUtil.EasyTouchHandler), func) as EasyTouchUtil.EasyTouchHandler;
			}

			// Same as set_onTouchUp but for onTouchDown, with the value taken from index 2.
			EasyTouchUtil.onTouchDown = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int EasyTouchUtil_EasyTouchHandler(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);
			// CheckLuaFunction raises an error unless the first argument is a Lua function.
			LuaFunction func = ToLua.CheckLuaFunction(L, 1);

			// With exactly one argument the delegate calls func alone. With two or more, argument
			// 2 must be a table, which is bound as self, and any further arguments are ignored.
			if (count == 1)
			{
				Delegate arg0 = DelegateFactory.CreateDelegate(typeof(EasyTouchUtil.EasyTouchHandler), func);
				ToLua.Push(L, arg0);
			}
			else
			{
				LuaTable obj = ToLua.CheckLuaTable(L, 2);
				Delegate arg0 = DelegateFactory.CreateDelegate(typeof(EasyTouchUtil.EasyTouchHandler), func, obj);
				ToLua.Push(L, arg0);
			}
			// Both branches push exactly one delegate, so the result count is always 1.
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
