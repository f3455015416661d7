/// <summary>
/// Binds the static fields of Configs to Lua as readable and writable variables of a Lua class,
/// plus a zero-argument constructor and a __tostring metamethod. Register builds the class table;
/// after that, each Lua read of a field calls its get_ callback, which pushes the current static
/// value and returns 1. Each Lua write calls its set_ callback, which checks the value at stack
/// slot 2 and stores it into the shared static field. Every callback catches managed exceptions and
/// hands them to toluaL_exception, so a failure surfaces as a Lua error.
/// </summary>
public class ConfigsWrap
{
	/// <summary>
	/// Registrations must sit between BeginClass and EndClass. Each RegVar pairs a getter with a
	/// setter under the Lua-visible name, so renaming a string here changes what Lua scripts must
	/// write.
	/// </summary>
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(Configs), typeof(System.Object));
		// Lua code builds an instance with Configs.New(); see _CreateConfigs for the argument
		// rule.
		L.RegFunction("New", new LuaInterface.LuaCSFunction(_CreateConfigs));
		// __tostring maps to ToLua.op_ToString, so tostring() on an instance goes through ToLua's
		// conversion rather than Lua's default address form.
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
		L.RegVar("DebugMode", new LuaInterface.LuaCSFunction(get_DebugMode), new LuaInterface.LuaCSFunction(set_DebugMode));
		L.RegVar("mainLua", new LuaInterface.LuaCSFunction(get_mainLua), new LuaInterface.LuaCSFunction(set_mainLua));
		L.RegVar("TimerInterval", new LuaInterface.LuaCSFunction(get_TimerInterval), new LuaInterface.LuaCSFunction(set_TimerInterval));
		L.RegVar("GameFrameRate", new LuaInterface.LuaCSFunction(get_GameFrameRate), new LuaInterface.LuaCSFunction(set_GameFrameRate));
		L.RegVar("luaScripts", new LuaInterface.LuaCSFunction(get_luaScripts), new LuaInterface.LuaCSFunction(set_luaScripts));
		L.RegVar("UserId", new LuaInterface.LuaCSFunction(get_UserId), new LuaInterface.LuaCSFunction(set_UserId));
		L.RegVar("AppName", new LuaInterface.LuaCSFunction(get_AppName), new LuaInterface.LuaCSFunction(set_AppName));
		L.RegVar("AppPrefix", new LuaInterface.LuaCSFunction(get_AppPrefix), new LuaInterface.LuaCSFunction(set_AppPrefix));
		L.RegVar("ResDirectory", new LuaInterface.LuaCSFunction(get_ResDirectory), new LuaInterface.LuaCSFunction(set_ResDirectory));
		L.RegVar("WebUrl", new LuaInterface.LuaCSFunction(get_WebUrl), new LuaInterface.LuaCSFunction(set_WebUrl));
		L.RegVar("SocketAddress", new LuaInterface.LuaCSFunction(get_SocketAddress), new LuaInterface.LuaCSFunction(set_SocketAddress));
		L.RegVar("SocketPort", new LuaInterface.LuaCSFunction(get_SocketPort), new LuaInterface.LuaCSFunction(set_SocketPort));
		L.EndClass();
	}

	/// <summary>
	/// Marks the method as a native callback so it can be handed to Lua under ahead-of-time
	/// compilation; every callback in this class carries it.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int _CreateConfigs(System.IntPtr L)
	{
		try
		{
			// lua_gettop returns the number of arguments passed, so Configs.New() gives 0, while
			// Configs.New(5) gives 1 and falls to the error branch.
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			if (count == 0)
			{
				// The instance is pushed as a Lua object, but every member bound in Register reads
				// or writes static state, so all instances share the same values.
				var obj = new Configs();
				LuaInterface.ToLua.PushObject(L, obj);
				// Returning 1 tells Lua that one result, the new object, is on the stack.
				return 1;
			}
			else
			{
				// luaL_throw raises a Lua error carrying this message, and its return value
				// becomes the callback's return value.
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: Configs.New");
			}
		}
		catch (System.Exception e)
		{
			// Converts the managed exception into a Lua error instead of letting it leave the
			// native callback.
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_DebugMode(System.IntPtr L)
	{
		try
		{
			// Getters return the count of values pushed; 1 here means the Lua field read yields
			// this bool.
			LuaInterface.LuaDLL.lua_pushboolean(L, Configs.DebugMode);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_mainLua(System.IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, Configs.mainLua);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_TimerInterval(System.IntPtr L)
	{
		try
		{
			// Pushed with lua_pushinteger; set_TimerInterval truncates incoming numbers before
			// storing them.
			LuaInterface.LuaDLL.lua_pushinteger(L, Configs.TimerInterval);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_GameFrameRate(System.IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushinteger(L, Configs.GameFrameRate);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_luaScripts(System.IntPtr L)
	{
		try
		{
			// The cast to System.Array selects ToLua's array overload of Push for the TextAsset
			// array.
			LuaInterface.ToLua.Push(L, (System.Array)Configs.luaScripts);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_UserId(System.IntPtr L)
	{
		try
		{
			// Each read pushes the value current at that moment, so a Lua local taken earlier
			// keeps the old string after a later write.
			LuaInterface.LuaDLL.lua_pushstring(L, Configs.UserId);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_AppName(System.IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, Configs.AppName);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_AppPrefix(System.IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, Configs.AppPrefix);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_ResDirectory(System.IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, Configs.ResDirectory);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_WebUrl(System.IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, Configs.WebUrl);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_SocketAddress(System.IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, Configs.SocketAddress);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_SocketPort(System.IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushinteger(L, Configs.SocketPort);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_DebugMode(System.IntPtr L)
	{
		try
		{
			// For a field assignment Lua passes the target at slot 1 and the new value at slot 2.
			// luaL_checkboolean raises a Lua error for a non-boolean, so DebugMode = 1 fails
			// rather than being coerced.
			bool arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			Configs.DebugMode = arg0;
			// Setters return 0 because an assignment produces no Lua results.
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_mainLua(System.IntPtr L)
	{
		try
		{
			// CheckString converts the value at slot 2 to a C# string, raising a Lua error when it
			// cannot.
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			Configs.mainLua = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_TimerInterval(System.IntPtr L)
	{
		try
		{
			// luaL_checknumber returns a double, and the int cast truncates toward zero, so
			// TimerInterval = 2.9 stores 2 and -2.9 stores -2.
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			Configs.TimerInterval = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_GameFrameRate(System.IntPtr L)
	{
		try
		{
			// Same truncation as TimerInterval: a rate of 59.94 is stored as 59.
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			Configs.GameFrameRate = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_luaScripts(System.IntPtr L)
	{
		try
		{
			// CheckObjectArray converts the Lua value at slot 2 into a TextAsset[]; the assignment
			// replaces the whole array reference rather than editing elements.
			UnityEngine.TextAsset[] arg0 = LuaInterface.ToLua.CheckObjectArray<UnityEngine.TextAsset>(L, 2);
			Configs.luaScripts = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_UserId(System.IntPtr L)
	{
		try
		{
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			Configs.UserId = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_AppName(System.IntPtr L)
	{
		try
		{
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			Configs.AppName = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_AppPrefix(System.IntPtr L)
	{
		try
		{
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			Configs.AppPrefix = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_ResDirectory(System.IntPtr L)
	{
		try
		{
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			Configs.ResDirectory = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_WebUrl(System.IntPtr L)
	{
		try
		{
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			Configs.WebUrl = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_SocketAddress(System.IntPtr L)
	{
		try
		{
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			Configs.SocketAddress = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_SocketPort(System.IntPtr L)
	{
		try
		{
			// Truncated like the other numeric setters, so a port of 8080.5 becomes 8080.
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			Configs.SocketPort = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
