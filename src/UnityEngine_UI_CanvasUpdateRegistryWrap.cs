/// <summary>
/// Exposes the static rebuild-registration API of UnityEngine.UI.CanvasUpdateRegistry to Lua
/// scripts through ToLua. Register declares the Lua class and binds each script-visible name to a
/// static callback. Each callback reads its arguments from the Lua stack, forwards them to the
/// matching registry method, pushes any boolean result and returns how many values it left for Lua.
/// Any managed exception raised while checking arguments or running the registry call is turned
/// into a Lua error by toluaL_exception, so it does not cross the native boundary. The wrapper
/// keeps no state of its own.
/// </summary>
public class UnityEngine_UI_CanvasUpdateRegistryWrap
{
	/// <summary>
	/// Every RegFunction and RegVar call attaches to the class opened by BeginClass, so all of them
	/// must stay between BeginClass and EndClass.
	/// </summary>
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.UI.CanvasUpdateRegistry), typeof(object), null);
		L.RegFunction("RegisterCanvasElementForLayoutRebuild", RegisterCanvasElementForLayoutRebuild);
		L.RegFunction("TryRegisterCanvasElementForLayoutRebuild", TryRegisterCanvasElementForLayoutRebuild);
		L.RegFunction("RegisterCanvasElementForGraphicRebuild", RegisterCanvasElementForGraphicRebuild);
		L.RegFunction("TryRegisterCanvasElementForGraphicRebuild", TryRegisterCanvasElementForGraphicRebuild);
		L.RegFunction("UnRegisterCanvasElementForRebuild", UnRegisterCanvasElementForRebuild);
		L.RegFunction("IsRebuildingLayout", IsRebuildingLayout);
		L.RegFunction("IsRebuildingGraphics", IsRebuildingGraphics);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		// instance is read-only from Lua because no setter callback is passed; get_instance pushes
		// the registry object each time it is read.
		L.RegVar("instance", get_instance, null);
		L.EndClass();
	}

	/// <summary>
	/// Needs exactly one ICanvasElement argument and returns 0 because nothing is pushed back; the
	/// other single-argument callbacks below follow the same check-then-forward steps.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int RegisterCanvasElementForLayoutRebuild(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// CheckObject raises an error for a value that is not an ICanvasElement, so the cast
			// afterwards only sees a matching object.
			UnityEngine.UI.ICanvasElement arg0 = (UnityEngine.UI.ICanvasElement)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.UI.ICanvasElement));
			UnityEngine.UI.CanvasUpdateRegistry.RegisterCanvasElementForLayoutRebuild(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			// The value from toluaL_exception becomes this callback's result, so the managed
			// exception reaches Lua as a Lua error.
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int TryRegisterCanvasElementForLayoutRebuild(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			UnityEngine.UI.ICanvasElement arg0 = (UnityEngine.UI.ICanvasElement)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.UI.ICanvasElement));
			// The boolean from the Try call is pushed for Lua, which is why this variant returns 1
			// instead of 0.
			LuaInterface.LuaDLL.lua_pushboolean(L, UnityEngine.UI.CanvasUpdateRegistry.TryRegisterCanvasElementForLayoutRebuild(arg0));
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int RegisterCanvasElementForGraphicRebuild(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			UnityEngine.UI.ICanvasElement arg0 = (UnityEngine.UI.ICanvasElement)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.UI.ICanvasElement));
			UnityEngine.UI.CanvasUpdateRegistry.RegisterCanvasElementForGraphicRebuild(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int TryRegisterCanvasElementForGraphicRebuild(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			UnityEngine.UI.ICanvasElement arg0 = (UnityEngine.UI.ICanvasElement)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.UI.ICanvasElement));
			LuaInterface.LuaDLL.lua_pushboolean(L, UnityEngine.UI.CanvasUpdateRegistry.TryRegisterCanvasElementForGraphicRebuild(arg0));
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int UnRegisterCanvasElementForRebuild(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			UnityEngine.UI.ICanvasElement arg0 = (UnityEngine.UI.ICanvasElement)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.UI.ICanvasElement));
			UnityEngine.UI.CanvasUpdateRegistry.UnRegisterCanvasElementForRebuild(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int IsRebuildingLayout(System.IntPtr L)
	{
		try
		{
			// Takes no arguments; a call with any value on the stack fails the count check.
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			LuaInterface.LuaDLL.lua_pushboolean(L, UnityEngine.UI.CanvasUpdateRegistry.IsRebuildingLayout());
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int IsRebuildingGraphics(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			LuaInterface.LuaDLL.lua_pushboolean(L, UnityEngine.UI.CanvasUpdateRegistry.IsRebuildingGraphics());
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_instance(System.IntPtr L)
	{
		try
		{
			// Reads the static instance property and wraps that reference for Lua; the stack is
			// not checked first.
			LuaInterface.ToLua.PushObject(L, UnityEngine.UI.CanvasUpdateRegistry.instance);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
