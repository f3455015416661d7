/*
 * Exposes the nested UnityEngine event-system type MouseButtonEventData to Lua through ToLua
 * bindings. Register installs a constructor, two methods and two read/write fields into the Lua
 * class table. Each callback reads its arguments from the Lua stack, calls the matching C# member,
 * pushes any result back and returns how many values it pushed. A .NET exception thrown inside a
 * callback is turned into a Lua error by toluaL_exception rather than escaping into native code.
 */
using System;
using LuaInterface;

public class UnityEngine_EventSystems_PointerInputModule_MouseButtonEventDataWrap
{
	public static void Register(LuaState L)
	{
		// Every RegFunction and RegVar must sit between BeginClass and EndClass so that they land
		// in this class's table.
		L.BeginClass(typeof(UnityEngine.EventSystems.PointerInputModule.MouseButtonEventData), typeof(System.Object));
		L.RegFunction("PressedThisFrame", PressedThisFrame);
		L.RegFunction("ReleasedThisFrame", ReleasedThisFrame);
		// Lua's New maps to the parameterless constructor, the only form the callback accepts.
		L.RegFunction("New", _CreateUnityEngine_EventSystems_PointerInputModule_MouseButtonEventData);
		L.RegFunction("__tostring", ToLua.op_ToString);
		// Pairing a getter with a setter lets Lua both read and assign obj.buttonState.
		L.RegVar("buttonState", get_buttonState, set_buttonState);
		L.RegVar("buttonData", get_buttonData, set_buttonData);
		L.EndClass();
	}

	/// <summary>
	/// The attribute marks the static method as a callback that native Lua code can invoke.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUnityEngine_EventSystems_PointerInputModule_MouseButtonEventData(IntPtr L)
	{
		try
		{
			// With MouseButtonEventData.New() the count is 0. Any extra argument, such as New(1),
			// makes the count 1 and reaches the error branch.
			int count = LuaDLL.lua_gettop(L);

			if (count == 0)
			{
				UnityEngine.EventSystems.PointerInputModule.MouseButtonEventData obj = new UnityEngine.EventSystems.PointerInputModule.MouseButtonEventData();
				ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: UnityEngine.EventSystems.PointerInputModule.MouseButtonEventData.New");
			}
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PressedThisFrame(IntPtr L)
	{
		try
		{
			// Colon-call syntax passes self as the single argument; CheckObject raises a Lua error
			// if self is not this type.
			ToLua.CheckArgsCount(L, 1);
			UnityEngine.EventSystems.PointerInputModule.MouseButtonEventData obj = (UnityEngine.EventSystems.PointerInputModule.MouseButtonEventData)ToLua.CheckObject(L, 1, typeof(UnityEngine.EventSystems.PointerInputModule.MouseButtonEventData));
			bool o = obj.PressedThisFrame();
			LuaDLL.lua_pushboolean(L, o);
			// Returning 1 tells Lua that one boolean was left on the stack.
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReleasedThisFrame(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			UnityEngine.EventSystems.PointerInputModule.MouseButtonEventData obj = (UnityEngine.EventSystems.PointerInputModule.MouseButtonEventData)ToLua.CheckObject(L, 1, typeof(UnityEngine.EventSystems.PointerInputModule.MouseButtonEventData));
			bool o = obj.ReleasedThisFrame();
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_buttonState(IntPtr L)
	{
		// The variable is declared outside the try block so the catch block can tell whether self
		// was nil and choose the message.
		object o = null;

		try
		{
			// ToObject does no type check. A nil self makes the member access throw, which is
			// reported as an index error. A wrong type fails the cast and reports e.Message.
			o = ToLua.ToObject(L, 1);
			UnityEngine.EventSystems.PointerInputModule.MouseButtonEventData obj = (UnityEngine.EventSystems.PointerInputModule.MouseButtonEventData)o;
			UnityEngine.EventSystems.PointerEventData.FramePressState ret = obj.buttonState;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index buttonState on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_buttonData(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.EventSystems.PointerInputModule.MouseButtonEventData obj = (UnityEngine.EventSystems.PointerInputModule.MouseButtonEventData)o;
			UnityEngine.EventSystems.PointerEventData ret = obj.buttonData;
			ToLua.PushObject(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index buttonData on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_buttonState(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.EventSystems.PointerInputModule.MouseButtonEventData obj = (UnityEngine.EventSystems.PointerInputModule.MouseButtonEventData)o;
			// The new value at stack index 2 is type-checked before it is assigned.
			UnityEngine.EventSystems.PointerEventData.FramePressState arg0 = (UnityEngine.EventSystems.PointerEventData.FramePressState)ToLua.CheckObject(L, 2, typeof(UnityEngine.EventSystems.PointerEventData.FramePressState));
			obj.buttonState = arg0;
			// Setters push nothing, so they return 0.
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index buttonState on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_buttonData(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.EventSystems.PointerInputModule.MouseButtonEventData obj = (UnityEngine.EventSystems.PointerInputModule.MouseButtonEventData)o;
			// A value that is not a PointerEventData is rejected here, before buttonData is
			// changed.
			UnityEngine.EventSystems.PointerEventData arg0 = (UnityEngine.EventSystems.PointerEventData)ToLua.CheckObject(L, 2, typeof(UnityEngine.EventSystems.PointerEventData));
			obj.buttonData = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index buttonData on a nil value" : e.Message);
		}
	}
}
