/// <summary>
/// Makes the SC_API class callable from Lua through the ToLua binding layer. Register opens a Lua
/// class table for SC_API with API as its base, binds each Lua-visible name to one of the static
/// callbacks below, and adds two properties and three delegate constructors before closing the
/// table. Each callback reads its arguments from the Lua stack, converts them to CLR values, calls
/// the matching SC_API member, pushes any result, and returns the number of values pushed. Where a
/// delegate is expected, a raw Lua function is wrapped through DelegateFactory; any other value
/// must already be a delegate object. Each callback catches exceptions and reports them to Lua
/// through toluaL_exception rather than letting them leave the callback.
/// </summary>
public class SC_APIWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		// Passing typeof(API) as the base type lets the Lua class for SC_API inherit from API's
		// registered class. Every RegFunction and RegVar call that follows attaches to this class
		// until EndClass is called.
		L.BeginClass(typeof(SC_API), typeof(API), null);
		// The string is the exact name Lua scripts call. Renaming the C# callback does not change
		// it. Changing the string breaks every script that uses the old name.
		L.RegFunction("getTimeTick", new LuaInterface.LuaCSFunction(SC_APIWrap.getTimeTick));
		L.RegFunction("CleanCache", new LuaInterface.LuaCSFunction(SC_APIWrap.CleanCache));
		L.RegFunction("ClearMemory", new LuaInterface.LuaCSFunction(SC_APIWrap.ClearMemory));
		L.RegFunction("GetProtoBytes", new LuaInterface.LuaCSFunction(SC_APIWrap.GetProtoBytes));
		L.RegFunction("SetProtoBytes", new LuaInterface.LuaCSFunction(SC_APIWrap.SetProtoBytes));
		L.RegFunction("isFileExist", new LuaInterface.LuaCSFunction(SC_APIWrap.isFileExist));
		L.RegFunction("CheckFileExist", new LuaInterface.LuaCSFunction(SC_APIWrap.CheckFileExist));
		L.RegFunction("DeleteSurplusFiles", new LuaInterface.LuaCSFunction(SC_APIWrap.DeleteSurplusFiles));
		L.RegFunction("DeleteFiles", new LuaInterface.LuaCSFunction(SC_APIWrap.DeleteFiles));
		L.RegFunction("CheckFileMD5", new LuaInterface.LuaCSFunction(SC_APIWrap.CheckFileMD5));
		L.RegFunction("CheckFilesMD5", new LuaInterface.LuaCSFunction(SC_APIWrap.CheckFilesMD5));
		L.RegFunction("DeleteCache", new LuaInterface.LuaCSFunction(SC_APIWrap.DeleteCache));
		L.RegFunction("CheckNeedUpdateFiles", new LuaInterface.LuaCSFunction(SC_APIWrap.CheckNeedUpdateFiles));
		L.RegFunction("GetConfigsHt", new LuaInterface.LuaCSFunction(SC_APIWrap.GetConfigsHt));
		L.RegFunction("GetConfigs", new LuaInterface.LuaCSFunction(SC_APIWrap.GetConfigs));
		L.RegFunction("SetConfigs", new LuaInterface.LuaCSFunction(SC_APIWrap.SetConfigs));
		L.RegFunction("UpdateConfigs", new LuaInterface.LuaCSFunction(SC_APIWrap.UpdateConfigs));
		L.RegFunction("UnpackFiles", new LuaInterface.LuaCSFunction(SC_APIWrap.UnpackFiles));
		L.RegFunction("UnpackAddFiles", new LuaInterface.LuaCSFunction(SC_APIWrap.UnpackAddFiles));
		L.RegFunction("RemoveCacheImage", new LuaInterface.LuaCSFunction(SC_APIWrap.RemoveCacheImage));
		L.RegFunction("LoadImage", new LuaInterface.LuaCSFunction(SC_APIWrap.LoadImage));
		L.RegFunction("testMultiDelegate", new LuaInterface.LuaCSFunction(SC_APIWrap.testMultiDelegate));
		L.RegFunction("testMultiDelegate2", new LuaInterface.LuaCSFunction(SC_APIWrap.testMultiDelegate2));
		L.RegFunction("testMultiDelegate3", new LuaInterface.LuaCSFunction(SC_APIWrap.testMultiDelegate3));
		L.RegFunction("testMultiDelegate4", new LuaInterface.LuaCSFunction(SC_APIWrap.testMultiDelegate4));
		L.RegFunction("SendRequest", new LuaInterface.LuaCSFunction(SC_APIWrap.SendRequest));
		L.RegFunction("SendRequest1", new LuaInterface.LuaCSFunction(SC_APIWrap.SendRequest1));
		L.RegFunction("MoveFiles", new LuaInterface.LuaCSFunction(SC_APIWrap.MoveFiles));
		L.RegFunction("DeleteDirctory", new LuaInterface.LuaCSFunction(SC_APIWrap.DeleteDirctory));
		L.RegFunction("ChangeBtyeToString", new LuaInterface.LuaCSFunction(SC_APIWrap.ChangeBtyeToString));
		L.RegFunction("DownLoad", new LuaInterface.LuaCSFunction(SC_APIWrap.DownLoad));
		L.RegFunction("RC4", new LuaInterface.LuaCSFunction(SC_APIWrap.RC4));
		// Lua creates instances with SC_API.New(). An instance is needed for RemoveCacheImage, the
		// only callback here that takes an SC_API object as its first argument.
		L.RegFunction("New", new LuaInterface.LuaCSFunction(SC_APIWrap._CreateSC_API));
		// Binding __tostring lets Lua's tostring() and print() show an SC_API userdata through the
		// binding's generic object-to-string helper.
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
		// The setter argument is null, so GAME_CONFIGS can be read from Lua but has no setter.
		L.RegVar("GAME_CONFIGS", new LuaInterface.LuaCSFunction(SC_APIWrap.get_GAME_CONFIGS), null);
		// bundleLoadingQueue gets both a getter and a setter, so Lua can read the static Hashtable
		// and also replace it.
		L.RegVar("bundleLoadingQueue", new LuaInterface.LuaCSFunction(SC_APIWrap.get_bundleLoadingQueue), new LuaInterface.LuaCSFunction(SC_APIWrap.set_bundleLoadingQueue));
		// These three names are not SC_API methods. They are constructors that build SC_API
		// delegate instances from Lua functions, so Lua can make a delegate object once and pass
		// it where a callback parameter is expected.
		L.RegFunction("OnUnpackProgressDelegate", new LuaInterface.LuaCSFunction(SC_APIWrap.SC_API_OnUnpackProgressDelegate));
		L.RegFunction("OnUnpackOkDelegate", new LuaInterface.LuaCSFunction(SC_APIWrap.SC_API_OnUnpackOkDelegate));
		L.RegFunction("callBackString", new LuaInterface.LuaCSFunction(SC_APIWrap.SC_API_callBackString));
		// Closes the class table. Registration calls made after this point would not attach to
		// SC_API.
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int _CreateSC_API(System.IntPtr L)
	{
		int result;
		try
		{
			// The constructor accepts only zero arguments. Calling SC_API.New(x) with any argument
			// takes the else branch and raises a Lua error.
			int num = LuaInterface.LuaDLL.lua_gettop(L);
			if (num == 0)
			{
				SC_API o = new SC_API();
				LuaInterface.ToLua.PushObject(L, o);
				// Returning 1 tells Lua that one value, the new instance, was pushed as the call's
				// result.
				result = 1;
			}
			else
			{
				// luaL_throw raises a Lua error with this message. The assignment only satisfies
				// the compiler's need for a return value.
				result = LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: SC_API.New");
			}
		}
		catch (System.Exception e)
		{
			// Any CLR exception from construction is turned into a Lua error here instead of
			// crossing the native call boundary.
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int getTimeTick(System.IntPtr L)
	{
		int result;
		try
		{
			// CheckArgsCount raises a Lua error if the script passes any argument, even a nil.
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			long timeTick = SC_API.getTimeTick();
			// The tick is pushed through the 64-bit push path instead of as a plain Lua number,
			// which keeps all 64 bits of the long.
			LuaInterface.LuaDLL.tolua_pushint64(L, timeTick);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int CleanCache(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			SC_API.CleanCache();
			// Returning 0 means nothing was pushed, so the Lua call yields no values.
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int ClearMemory(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			SC_API.ClearMemory();
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int GetProtoBytes(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// CheckString raises a Lua error if argument 1 cannot be read as a string, before
			// SC_API is called.
			string text = LuaInterface.ToLua.CheckString(L, 1);
			ByteArray protoBytes = SC_API.GetProtoBytes(text);
			// The ByteArray is pushed as an object reference (userdata), not converted to a Lua
			// string or table. Lua code must use the ByteArray's own bound members to read it.
			LuaInterface.ToLua.PushObject(L, protoBytes);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int SetProtoBytes(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			string text = LuaInterface.ToLua.CheckString(L, 1);
			// CheckObject raises a Lua error unless argument 2 is a ByteArray object, for example
			// one returned earlier by GetProtoBytes.
			ByteArray buffer = (ByteArray)LuaInterface.ToLua.CheckObject(L, 2, typeof(ByteArray));
			SC_API.SetProtoBytes(text, buffer);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int isFileExist(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			string text = LuaInterface.ToLua.CheckString(L, 1);
			// The bool is pushed as a Lua boolean, so Lua receives true or false rather than a
			// number.
			bool b = SC_API.isFileExist(text);
			LuaInterface.LuaDLL.lua_pushboolean(L, b);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int CheckFileExist(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			string text = LuaInterface.ToLua.CheckString(L, 1);
			// This binding has the same shape as isFileExist: one string in, one boolean out.
			bool b = SC_API.CheckFileExist(text);
			LuaInterface.LuaDLL.lua_pushboolean(L, b);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int DeleteSurplusFiles(System.IntPtr L)
	{
		int result;
		try
		{
			// The binding picks an overload from the argument count and types: one table calls the
			// single-table form, two tables call the form with an exception list, and anything
			// else raises an error. For example, DeleteSurplusFiles(t, "x") fails the two-table
			// check and reaches the throw.
			int num = LuaInterface.LuaDLL.lua_gettop(L);
			if (num == 1 && LuaInterface.TypeChecker.CheckTypes(L, 1, typeof(LuaInterface.LuaTable)))
			{
				// ToLuaTable is used without a further check because CheckTypes has already
				// confirmed that argument 1 is a table.
				LuaInterface.LuaTable content = LuaInterface.ToLua.ToLuaTable(L, 1);
				SC_API.DeleteSurplusFiles(content);
				result = 0;
			}
			else if (num == 2 && LuaInterface.TypeChecker.CheckTypes(L, 1, typeof(LuaInterface.LuaTable), typeof(LuaInterface.LuaTable)))
			{
				LuaInterface.LuaTable content = LuaInterface.ToLua.ToLuaTable(L, 1);
				LuaInterface.LuaTable exceptContent = LuaInterface.ToLua.ToLuaTable(L, 2);
				SC_API.DeleteSurplusFiles(content, exceptContent);
				result = 0;
			}
			else
			{
				result = LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: SC_API.DeleteSurplusFiles");
			}
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int DeleteFiles(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// CheckLuaTable raises a Lua error if argument 1 is not a table, so SC_API.DeleteFiles
			// only ever receives a LuaTable object.
			LuaInterface.LuaTable content = LuaInterface.ToLua.CheckLuaTable(L, 1);
			SC_API.DeleteFiles(content);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int CheckFileMD5(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			string filePath = LuaInterface.ToLua.CheckString(L, 1);
			string md = LuaInterface.ToLua.CheckString(L, 2);
			System.Action<bool> del = null;
			// Callback argument: a raw Lua function is wrapped into an Action<bool> by
			// DelegateFactory. Any other value must already be an Action<bool> delegate object, or
			// CheckObject raises an error.
			LuaInterface.LuaTypes luaTypes = LuaInterface.LuaDLL.lua_type(L, 3);
			if (luaTypes != LuaInterface.LuaTypes.LUA_TFUNCTION)
			{
				del = (System.Action<bool>)LuaInterface.ToLua.CheckObject(L, 3, typeof(System.Action<bool>));
			}
			else
			{
				LuaInterface.LuaFunction func = LuaInterface.ToLua.ToLuaFunction(L, 3);
				// The wrapper created here keeps a reference to the LuaFunction, so SC_API can
				// invoke it after this call has returned.
				del = (DelegateFactory.CreateDelegate(typeof(System.Action<bool>), func) as System.Action<bool>);
			}
			// Returns 0, so Lua gets no immediate result. The outcome reaches Lua only through the
			// callback passed as argument 3.
			SC_API.CheckFileMD5(filePath, md, del);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int CheckFilesMD5(System.IntPtr L)
	{
		int result;
		try
		{
			// Four arguments are required in this order: a table, two strings and a callback. The
			// callback is resolved the same way as in CheckFileMD5 but typed as Action<string>.
			LuaInterface.ToLua.CheckArgsCount(L, 4);
			LuaInterface.LuaTable filemd = LuaInterface.ToLua.CheckLuaTable(L, 1);
			string id = LuaInterface.ToLua.CheckString(L, 2);
			string url = LuaInterface.ToLua.CheckString(L, 3);
			System.Action<string> del = null;
			LuaInterface.LuaTypes luaTypes = LuaInterface.LuaDLL.lua_type(L, 4);
			if (luaTypes != LuaInterface.LuaTypes.LUA_TFUNCTION)
			{
				del = (System.Action<string>)LuaInterface.ToLua.CheckObject(L, 4, typeof(System.Action<string>));
			}
			else
			{
				LuaInterface.LuaFunction func = LuaInterface.ToLua.ToLuaFunction(L, 4);
				del = (DelegateFactory.CreateDelegate(typeof(System.Action<string>), func) as System.Action<string>);
			}
			// Nothing is pushed. Results are delivered only through the Action<string> callback.
			SC_API.CheckFilesMD5(filemd, id, url, del);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int DeleteCache(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			string text = LuaInterface.ToLua.CheckString(L, 1);
			SC_API.DeleteCache(text);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int CheckNeedUpdateFiles(System.IntPtr L)
	{
		int result;
		try
		{
			// Takes the same table and two strings as CheckFilesMD5 but no callback. The result
			// comes back directly as a string return value.
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			LuaInterface.LuaTable luaTable = LuaInterface.ToLua.CheckLuaTable(L, 1);
			string id = LuaInterface.ToLua.CheckString(L, 2);
			string url = LuaInterface.ToLua.CheckString(L, 3);
			string s = SC_API.CheckNeedUpdateFiles(luaTable, id, url);
			// lua_pushstring pushes the string SC_API returned as the single Lua result.
			LuaInterface.LuaDLL.lua_pushstring(L, s);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int GetConfigsHt(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			System.Collections.Hashtable configsHt = SC_API.GetConfigsHt();
			// The Hashtable is pushed as a CLR object reference, not converted into a Lua table.
			// Lua accesses it through the binding's Hashtable members.
			LuaInterface.ToLua.PushObject(L, configsHt);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int GetConfigs(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			string configs = SC_API.GetConfigs();
			// GetConfigs returns the configuration as one string, unlike GetConfigsHt, which
			// returns the Hashtable object.
			LuaInterface.LuaDLL.lua_pushstring(L, configs);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int SetConfigs(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			string text = LuaInterface.ToLua.CheckString(L, 1);
			// The string passed from Lua goes to SC_API.SetConfigs as is. Nothing is returned to
			// Lua.
			SC_API.SetConfigs(text);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int UpdateConfigs(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			string text = LuaInterface.ToLua.CheckString(L, 1);
			// UpdateConfigs takes a string and a Lua table, in that order. Both are checked before
			// SC_API is called, so a wrong type raises an error and no update happens.
			LuaInterface.LuaTable newConfigs = LuaInterface.ToLua.CheckLuaTable(L, 2);
			SC_API.UpdateConfigs(text, newConfigs);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int UnpackFiles(System.IntPtr L)
	{
		int result;
		try
		{
			// Exactly four arguments: two strings, then a progress callback and a completion
			// callback.
			LuaInterface.ToLua.CheckArgsCount(L, 4);
			string fileName = LuaInterface.ToLua.CheckString(L, 1);
			string location = LuaInterface.ToLua.CheckString(L, 2);
			SC_API.OnUnpackProgressDelegate onUnpackProgress = null;
			// The progress callback (argument 3) is resolved first, then the completion callback
			// (argument 4). Each is either a raw Lua function wrapped by DelegateFactory or an
			// existing delegate object of the matching SC_API delegate type.
			LuaInterface.LuaTypes luaTypes = LuaInterface.LuaDLL.lua_type(L, 3);
			if (luaTypes != LuaInterface.LuaTypes.LUA_TFUNCTION)
			{
				onUnpackProgress = (SC_API.OnUnpackProgressDelegate)LuaInterface.ToLua.CheckObject(L, 3, typeof(SC_API.OnUnpackProgressDelegate));
			}
			else
			{
				LuaInterface.LuaFunction func = LuaInterface.ToLua.ToLuaFunction(L, 3);
				onUnpackProgress = (DelegateFactory.CreateDelegate(typeof(SC_API.OnUnpackProgressDelegate), func) as SC_API.OnUnpackProgressDelegate);
			}
			SC_API.OnUnpackOkDelegate onUnpackOk = null;
			LuaInterface.LuaTypes luaTypes2 = LuaInterface.LuaDLL.lua_type(L, 4);
			if (luaTypes2 != LuaInterface.LuaTypes.LUA_TFUNCTION)
			{
				onUnpackOk = (SC_API.OnUnpackOkDelegate)LuaInterface.ToLua.CheckObject(L, 4, typeof(SC_API.OnUnpackOkDelegate));
			}
			else
			{
				LuaInterface.LuaFunction func2 = LuaInterface.ToLua.ToLuaFunction(L, 4);
				onUnpackOk = (DelegateFactory.CreateDelegate(typeof(SC_API.OnUnpackOkDelegate), func2) as SC_API.OnUnpackOkDelegate);
			}
			bool b = SC_API.UnpackFiles(fileName, location, onUnpackProgress, onUnpackOk);
			// The boolean SC_API.UnpackFiles returns is pushed straight away. The callbacks report
			// progress and completion separately.
			LuaInterface.LuaDLL.lua_pushboolean(L, b);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int UnpackAddFiles(System.IntPtr L)
	{
		int result;
		try
		{
			// Same argument layout and callback resolution as UnpackFiles, but it calls
			// SC_API.UnpackAddFiles.
			LuaInterface.ToLua.CheckArgsCount(L, 4);
			string fileName = LuaInterface.ToLua.CheckString(L, 1);
			string location = LuaInterface.ToLua.CheckString(L, 2);
			SC_API.OnUnpackProgressDelegate onUnpackProgress = null;
			LuaInterface.LuaTypes luaTypes = LuaInterface.LuaDLL.lua_type(L, 3);
			if (luaTypes != LuaInterface.LuaTypes.LUA_TFUNCTION)
			{
				onUnpackProgress = (SC_API.OnUnpackProgressDelegate)LuaInterface.ToLua.CheckObject(L, 3, typeof(SC_API.OnUnpackProgressDelegate));
			}
			else
			{
				LuaInterface.LuaFunction func = LuaInterface.ToLua.ToLuaFunction(L, 3);
				onUnpackProgress = (DelegateFactory.CreateDelegate(typeof(SC_API.OnUnpackProgressDelegate), func) as SC_API.OnUnpackProgressDelegate);
			}
			SC_API.OnUnpackOkDelegate onUnpackOk = null;
			LuaInterface.LuaTypes luaTypes2 = LuaInterface.LuaDLL.lua_type(L, 4);
			if (luaTypes2 != LuaInterface.LuaTypes.LUA_TFUNCTION)
			{
				onUnpackOk = (SC_API.OnUnpackOkDelegate)LuaInterface.ToLua.CheckObject(L, 4, typeof(SC_API.OnUnpackOkDelegate));
			}
			else
			{
				LuaInterface.LuaFunction func2 = LuaInterface.ToLua.ToLuaFunction(L, 4);
				onUnpackOk = (DelegateFactory.CreateDelegate(typeof(SC_API.OnUnpackOkDelegate), func2) as SC_API.OnUnpackOkDelegate);
			}
			// As with UnpackFiles, Lua receives the boolean return value at once and later updates
			// only through the two callbacks.
			bool b = SC_API.UnpackAddFiles(fileName, location, onUnpackProgress, onUnpackOk);
			LuaInterface.LuaDLL.lua_pushboolean(L, b);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int RemoveCacheImage(System.IntPtr L)
	{
		int result;
		try
		{
			// The count of 2 includes the instance itself, so Lua calls this with colon syntax on
			// an object made by SC_API.New, as obj:RemoveCacheImage(path).
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// CheckObject raises a Lua error if the receiver is not an SC_API instance, for
			// example when the method is called with dot syntax and no object.
			SC_API sC_API = (SC_API)LuaInterface.ToLua.CheckObject(L, 1, typeof(SC_API));
			string path = LuaInterface.ToLua.CheckString(L, 2);
			sC_API.RemoveCacheImage(path);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int LoadImage(System.IntPtr L)
	{
		int result;
		try
		{
			int num = LuaInterface.LuaDLL.lua_gettop(L);
			// The overload is chosen by argument count and then by type, in the order written. For
			// two arguments the types are string and GameObject. For three arguments the string
			// third-argument form is tested before the bool form, so a value that passes both
			// checks goes to the loadingPic overload. For four arguments the types are string,
			// GameObject, callback and bool.
			if (num == 2 && LuaInterface.TypeChecker.CheckTypes(L, 1, typeof(string), typeof(UnityEngine.GameObject)))
			{
				// ToString and ToObject are used without checks because CheckTypes has already
				// confirmed each argument's type.
				string url = LuaInterface.ToLua.ToString(L, 1);
				UnityEngine.GameObject gameObject = (UnityEngine.GameObject)LuaInterface.ToLua.ToObject(L, 2);
				BestHTTP.HTTPRequest o = SC_API.LoadImage(url, gameObject);
				// The HTTPRequest SC_API returns is pushed, so Lua can keep a handle to the
				// request.
				LuaInterface.ToLua.Push(L, o);
				result = 1;
			}
			else if (num == 3 && LuaInterface.TypeChecker.CheckTypes(L, 1, typeof(string), typeof(UnityEngine.GameObject), typeof(string)))
			{
				string url = LuaInterface.ToLua.ToString(L, 1);
				UnityEngine.GameObject gameObject = (UnityEngine.GameObject)LuaInterface.ToLua.ToObject(L, 2);
				string loadingPic = LuaInterface.ToLua.ToString(L, 3);
				BestHTTP.HTTPRequest o2 = SC_API.LoadImage(url, gameObject, loadingPic);
				LuaInterface.ToLua.Push(L, o2);
				result = 1;
			}
			else if (num == 3 && LuaInterface.TypeChecker.CheckTypes(L, 1, typeof(string), typeof(UnityEngine.GameObject), typeof(bool)))
			{
				string url = LuaInterface.ToLua.ToString(L, 1);
				UnityEngine.GameObject gameObject = (UnityEngine.GameObject)LuaInterface.ToLua.ToObject(L, 2);
				// lua_toboolean reads the third argument as a boolean.
				bool fadeIn = LuaInterface.LuaDLL.lua_toboolean(L, 3);
				BestHTTP.HTTPRequest o3 = SC_API.LoadImage(url, gameObject, fadeIn);
				LuaInterface.ToLua.Push(L, o3);
				result = 1;
			}
			else if (num == 4 && LuaInterface.TypeChecker.CheckTypes(L, 1, typeof(string), typeof(UnityEngine.GameObject), typeof(System.Action<bool>), typeof(bool)))
			{
				string url = LuaInterface.ToLua.ToString(L, 1);
				UnityEngine.GameObject gameObject = (UnityEngine.GameObject)LuaInterface.ToLua.ToObject(L, 2);
				System.Action<bool> onFinished = null;
				LuaInterface.LuaTypes luaTypes = LuaInterface.LuaDLL.lua_type(L, 3);
				if (luaTypes != LuaInterface.LuaTypes.LUA_TFUNCTION)
				{
					// ToObject is used here instead of CheckObject because CheckTypes has already
					// accepted argument 3 as an Action<bool>.
					onFinished = (System.Action<bool>)LuaInterface.ToLua.ToObject(L, 3);
				}
				else
				{
					LuaInterface.LuaFunction func = LuaInterface.ToLua.ToLuaFunction(L, 3);
					onFinished = (DelegateFactory.CreateDelegate(typeof(System.Action<bool>), func) as System.Action<bool>);
				}
				bool fadeIn = LuaInterface.LuaDLL.lua_toboolean(L, 4);
				BestHTTP.HTTPRequest o4 = SC_API.LoadImage(url, gameObject, onFinished, fadeIn);
				LuaInterface.ToLua.Push(L, o4);
				result = 1;
			}
			else
			{
				// Any other count or type combination, such as one argument or four arguments with
				// a non-bool last value, ends here with a Lua error.
				result = LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: SC_API.LoadImage");
			}
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int testMultiDelegate(System.IntPtr L)
	{
		int result;
		try
		{
			// All four testMultiDelegate bindings share this shape: a string and a callBackString
			// callback, with nothing returned to Lua.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			string inStr = LuaInterface.ToLua.CheckString(L, 1);
			SC_API.callBackString callBackString = null;
			LuaInterface.LuaTypes luaTypes = LuaInterface.LuaDLL.lua_type(L, 2);
			if (luaTypes != LuaInterface.LuaTypes.LUA_TFUNCTION)
			{
				callBackString = (SC_API.callBackString)LuaInterface.ToLua.CheckObject(L, 2, typeof(SC_API.callBackString));
			}
			else
			{
				LuaInterface.LuaFunction func = LuaInterface.ToLua.ToLuaFunction(L, 2);
				// A raw Lua function is wrapped as an SC_API.callBackString. A delegate made with
				// the callBackString constructor registered above is also accepted.
				callBackString = (DelegateFactory.CreateDelegate(typeof(SC_API.callBackString), func) as SC_API.callBackString);
			}
			// Returns 0, so anything the callee produces reaches Lua only through the callback.
			SC_API.testMultiDelegate(inStr, callBackString);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int testMultiDelegate2(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			string inStr = LuaInterface.ToLua.CheckString(L, 1);
			SC_API.callBackString callBackString = null;
			LuaInterface.LuaTypes luaTypes = LuaInterface.LuaDLL.lua_type(L, 2);
			if (luaTypes != LuaInterface.LuaTypes.LUA_TFUNCTION)
			{
				callBackString = (SC_API.callBackString)LuaInterface.ToLua.CheckObject(L, 2, typeof(SC_API.callBackString));
			}
			else
			{
				LuaInterface.LuaFunction func = LuaInterface.ToLua.ToLuaFunction(L, 2);
				callBackString = (DelegateFactory.CreateDelegate(typeof(SC_API.callBackString), func) as SC_API.callBackString);
			}
			// The only difference from testMultiDelegate is the SC_API member called.
			SC_API.testMultiDelegate2(inStr, callBackString);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int testMultiDelegate3(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			string inStr = LuaInterface.ToLua.CheckString(L, 1);
			SC_API.callBackString callBackString = null;
			LuaInterface.LuaTypes luaTypes = LuaInterface.LuaDLL.lua_type(L, 2);
			if (luaTypes != LuaInterface.LuaTypes.LUA_TFUNCTION)
			{
				callBackString = (SC_API.callBackString)LuaInterface.ToLua.CheckObject(L, 2, typeof(SC_API.callBackString));
			}
			else
			{
				LuaInterface.LuaFunction func = LuaInterface.ToLua.ToLuaFunction(L, 2);
				callBackString = (DelegateFactory.CreateDelegate(typeof(SC_API.callBackString), func) as SC_API.callBackString);
			}
			// Same arguments and callback handling, forwarded to SC_API.testMultiDelegate3.
			SC_API.testMultiDelegate3(inStr, callBackString);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int testMultiDelegate4(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			string inStr = LuaInterface.ToLua.CheckString(L, 1);
			SC_API.callBackString callBackString = null;
			LuaInterface.LuaTypes luaTypes = LuaInterface.LuaDLL.lua_type(L, 2);
			if (luaTypes != LuaInterface.LuaTypes.LUA_TFUNCTION)
			{
				callBackString = (SC_API.callBackString)LuaInterface.ToLua.CheckObject(L, 2, typeof(SC_API.callBackString));
			}
			else
			{
				LuaInterface.LuaFunction func = LuaInterface.ToLua.ToLuaFunction(L, 2);
				callBackString = (DelegateFactory.CreateDelegate(typeof(SC_API.callBackString), func) as SC_API.callBackString);
			}
			// Same arguments and callback handling, forwarded to SC_API.testMultiDelegate4.
			SC_API.testMultiDelegate4(inStr, callBackString);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int SendRequest(System.IntPtr L)
	{
		int result;
		try
		{
			// Two overloads exist: three arguments call SendRequest with the default method, and
			// four arguments add an HTTPMethods value. The first two arguments must be a string
			// and a Lua table.
			int num = LuaInterface.LuaDLL.lua_gettop(L);
			if (num == 3 && LuaInterface.TypeChecker.CheckTypes(L, 1, typeof(string), typeof(LuaInterface.LuaTable), typeof(BestHTTP.OnRequestFinishedDelegate)))
			{
				string text = LuaInterface.ToLua.ToString(L, 1);
				// The Lua table in argument 2 is passed to SC_API as the callback parameter, next
				// to the BestHTTP completion delegate in argument 3.
				LuaInterface.LuaTable callback = LuaInterface.ToLua.ToLuaTable(L, 2);
				BestHTTP.OnRequestFinishedDelegate onRequestFinished = null;
				LuaInterface.LuaTypes luaTypes = LuaInterface.LuaDLL.lua_type(L, 3);
				if (luaTypes != LuaInterface.LuaTypes.LUA_TFUNCTION)
				{
					// A non-function third argument is read without a type check, because
					// CheckTypes has already accepted it as an OnRequestFinishedDelegate.
					onRequestFinished = (BestHTTP.OnRequestFinishedDelegate)LuaInterface.ToLua.ToObject(L, 3);
				}
				else
				{
					LuaInterface.LuaFunction func = LuaInterface.ToLua.ToLuaFunction(L, 3);
					onRequestFinished = (DelegateFactory.CreateDelegate(typeof(BestHTTP.OnRequestFinishedDelegate), func) as BestHTTP.OnRequestFinishedDelegate);
				}
				BestHTTP.HTTPRequest o = SC_API.SendRequest(text, callback, onRequestFinished);
				LuaInterface.ToLua.Push(L, o);
				result = 1;
			}
			else if (num == 4 && LuaInterface.TypeChecker.CheckTypes(L, 1, typeof(string), typeof(LuaInterface.LuaTable), typeof(BestHTTP.OnRequestFinishedDelegate), typeof(BestHTTP.HTTPMethods)))
			{
				string text = LuaInterface.ToLua.ToString(L, 1);
				LuaInterface.LuaTable callback = LuaInterface.ToLua.ToLuaTable(L, 2);
				BestHTTP.OnRequestFinishedDelegate onRequestFinished = null;
				LuaInterface.LuaTypes luaTypes = LuaInterface.LuaDLL.lua_type(L, 3);
				if (luaTypes != LuaInterface.LuaTypes.LUA_TFUNCTION)
				{
					onRequestFinished = (BestHTTP.OnRequestFinishedDelegate)LuaInterface.ToLua.ToObject(L, 3);
				}
				else
				{
					LuaInterface.LuaFunction func = LuaInterface.ToLua.ToLuaFunction(L, 3);
					onRequestFinished = (DelegateFactory.CreateDelegate(typeof(BestHTTP.OnRequestFinishedDelegate), func) as BestHTTP.OnRequestFinishedDelegate);
				}
				// The value is unboxed as a byte before being cast to HTTPMethods. The boxed
				// argument must therefore hold a byte or an enum whose underlying type is byte.
				// Any other boxed type throws an InvalidCastException, which the catch turns into
				// a Lua error.
				BestHTTP.HTTPMethods method = (BestHTTP.HTTPMethods)((byte)LuaInterface.ToLua.ToObject(L, 4));
				BestHTTP.HTTPRequest o2 = SC_API.SendRequest(text, callback, onRequestFinished, method);
				LuaInterface.ToLua.Push(L, o2);
				result = 1;
			}
			else
			{
				// Any other argument count, or a type mismatch in either form, raises this Lua
				// error.
				result = LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: SC_API.SendRequest");
			}
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int SendRequest1(System.IntPtr L)
	{
		int result;
		try
		{
			// SendRequest1 has a single three-argument form. It checks each argument with the
			// Check* helpers instead of doing an overload test.
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			string text = LuaInterface.ToLua.CheckString(L, 1);
			LuaInterface.LuaTable callback = LuaInterface.ToLua.CheckLuaTable(L, 2);
			BestHTTP.OnRequestFinishedDelegate onRequestFinished = null;
			LuaInterface.LuaTypes luaTypes = LuaInterface.LuaDLL.lua_type(L, 3);
			if (luaTypes != LuaInterface.LuaTypes.LUA_TFUNCTION)
			{
				onRequestFinished = (BestHTTP.OnRequestFinishedDelegate)LuaInterface.ToLua.CheckObject(L, 3, typeof(BestHTTP.OnRequestFinishedDelegate));
			}
			else
			{
				LuaInterface.LuaFunction func = LuaInterface.ToLua.ToLuaFunction(L, 3);
				onRequestFinished = (DelegateFactory.CreateDelegate(typeof(BestHTTP.OnRequestFinishedDelegate), func) as BestHTTP.OnRequestFinishedDelegate);
			}
			// The HTTPRequest is pushed so the Lua caller gets a handle to it. Completion is
			// reported through argument 3.
			BestHTTP.HTTPRequest o = SC_API.SendRequest1(text, callback, onRequestFinished);
			LuaInterface.ToLua.Push(L, o);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int MoveFiles(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// Argument 1 must be a Lua table and argument 2 a string. Both are passed to
			// SC_API.MoveFiles, and its boolean result is pushed.
			LuaInterface.LuaTable oldFile = LuaInterface.ToLua.CheckLuaTable(L, 1);
			string text = LuaInterface.ToLua.CheckString(L, 2);
			bool b = SC_API.MoveFiles(oldFile, text);
			LuaInterface.LuaDLL.lua_pushboolean(L, b);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int DeleteDirctory(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			string text = LuaInterface.ToLua.CheckString(L, 1);
			// The single string argument goes to SC_API.DeleteDirctory, and the bool it returns is
			// pushed back as a Lua boolean.
			bool b = SC_API.DeleteDirctory(text);
			LuaInterface.LuaDLL.lua_pushboolean(L, b);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int ChangeBtyeToString(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			string strBytes = LuaInterface.ToLua.CheckString(L, 1);
			// The call runs for its side effects only. The callback returns 0, so the Lua caller
			// receives no values.
			SC_API.ChangeBtyeToString(strBytes);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int DownLoad(System.IntPtr L)
	{
		int result;
		try
		{
			// Exactly four arguments: the source URL, the destination path, a progress callback
			// and a finished callback.
			LuaInterface.ToLua.CheckArgsCount(L, 4);
			string srcUrl = LuaInterface.ToLua.CheckString(L, 1);
			string desPath = LuaInterface.ToLua.CheckString(L, 2);
			BestHTTP.OnDownloadProgressDelegate onProgress = null;
			LuaInterface.LuaTypes luaTypes = LuaInterface.LuaDLL.lua_type(L, 3);
			if (luaTypes != LuaInterface.LuaTypes.LUA_TFUNCTION)
			{
				// A non-function third argument must already be a
				// BestHTTP.OnDownloadProgressDelegate object.
				onProgress = (BestHTTP.OnDownloadProgressDelegate)LuaInterface.ToLua.CheckObject(L, 3, typeof(BestHTTP.OnDownloadProgressDelegate));
			}
			else
			{
				LuaInterface.LuaFunction func = LuaInterface.ToLua.ToLuaFunction(L, 3);
				onProgress = (DelegateFactory.CreateDelegate(typeof(BestHTTP.OnDownloadProgressDelegate), func) as BestHTTP.OnDownloadProgressDelegate);
			}
			System.Action<bool> onFinished = null;
			LuaInterface.LuaTypes luaTypes2 = LuaInterface.LuaDLL.lua_type(L, 4);
			if (luaTypes2 != LuaInterface.LuaTypes.LUA_TFUNCTION)
			{
				onFinished = (System.Action<bool>)LuaInterface.ToLua.CheckObject(L, 4, typeof(System.Action<bool>));
			}
			else
			{
				LuaInterface.LuaFunction func2 = LuaInterface.ToLua.ToLuaFunction(L, 4);
				// The finished callback is wrapped as Action<bool>, so the Lua function receives
				// one boolean argument when it is invoked.
				onFinished = (DelegateFactory.CreateDelegate(typeof(System.Action<bool>), func2) as System.Action<bool>);
			}
			// The HTTPRequest for the download is returned to Lua right away. Progress and
			// completion arrive later through the two callbacks.
			BestHTTP.HTTPRequest o = SC_API.DownLoad(srcUrl, desPath, onProgress, onFinished);
			LuaInterface.ToLua.Push(L, o);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int RC4(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// CheckByteBuffer reads argument 1 as a byte array and raises a Lua error if it
			// cannot.
			byte[] bytes = LuaInterface.ToLua.CheckByteBuffer(L, 1);
			// The array is passed by ref, so SC_API.RC4 may change it in place or swap in a
			// different array. The push below always uses whatever the variable holds after the
			// call.
			SC_API.RC4(ref bytes);
			LuaInterface.ToLua.Push(L, bytes);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_GAME_CONFIGS(System.IntPtr L)
	{
		int result;
		try
		{
			// The getter pushes this fixed string literal. It does not read any SC_API member, so
			// every read returns the same value.
			LuaInterface.LuaDLL.lua_pushstring(L, "GameConfigs");
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_bundleLoadingQueue(System.IntPtr L)
	{
		int result;
		try
		{
			// The getter pushes the Hashtable object the static field currently references. If the
			// field is later reassigned, Lua code holding the old object keeps the old reference.
			LuaInterface.ToLua.PushObject(L, SC_API.bundleLoadingQueue);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_bundleLoadingQueue(System.IntPtr L)
	{
		int result;
		try
		{
			// The assigned value is read from stack slot 2, following the binding's setter
			// convention. A value that is not a Hashtable raises a Lua error, and the field keeps
			// its previous value.
			System.Collections.Hashtable bundleLoadingQueue = (System.Collections.Hashtable)LuaInterface.ToLua.CheckObject(L, 2, typeof(System.Collections.Hashtable));
			// The static field is shared by all SC_API code, so this assignment affects every
			// reader on the C# side as well.
			SC_API.bundleLoadingQueue = bundleLoadingQueue;
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int SC_API_OnUnpackProgressDelegate(System.IntPtr L)
	{
		int result;
		try
		{
			// Argument 1 is checked as a Lua function before the count is examined, so calling the
			// constructor with no function raises an error.
			int num = LuaInterface.LuaDLL.lua_gettop(L);
			LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 1);
			if (num == 1)
			{
				// With only the function, the delegate calls it directly.
				System.Delegate o = DelegateFactory.CreateDelegate(typeof(SC_API.OnUnpackProgressDelegate), func);
				LuaInterface.ToLua.Push(L, o);
			}
			else
			{
				// With a second argument, it must be a table. DelegateFactory binds it as self, so
				// the Lua function is invoked as a method on that table.
				LuaInterface.LuaTable self = LuaInterface.ToLua.CheckLuaTable(L, 2);
				System.Delegate o2 = DelegateFactory.CreateDelegate(typeof(SC_API.OnUnpackProgressDelegate), func, self);
				LuaInterface.ToLua.Push(L, o2);
			}
			// Both branches push exactly one delegate, so the result is always 1 when no error
			// occurs.
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int SC_API_OnUnpackOkDelegate(System.IntPtr L)
	{
		int result;
		try
		{
			int num = LuaInterface.LuaDLL.lua_gettop(L);
			// Same construction rules as the progress-delegate constructor, but the result is an
			// SC_API.OnUnpackOkDelegate, suitable as argument 4 of UnpackFiles or UnpackAddFiles.
			LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 1);
			if (num == 1)
			{
				System.Delegate o = DelegateFactory.CreateDelegate(typeof(SC_API.OnUnpackOkDelegate), func);
				LuaInterface.ToLua.Push(L, o);
			}
			else
			{
				LuaInterface.LuaTable self = LuaInterface.ToLua.CheckLuaTable(L, 2);
				System.Delegate o2 = DelegateFactory.CreateDelegate(typeof(SC_API.OnUnpackOkDelegate), func, self);
				LuaInterface.ToLua.Push(L, o2);
			}
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int SC_API_callBackString(System.IntPtr L)
	{
		int result;
		try
		{
			int num = LuaInterface.LuaDLL.lua_gettop(L);
			// Builds an SC_API.callBackString, the delegate type expected by the testMultiDelegate
			// bindings. A second argument, if given, must be the self table.
			LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 1);
			if (num == 1)
			{
				System.Delegate o = DelegateFactory.CreateDelegate(typeof(SC_API.callBackString), func);
				LuaInterface.ToLua.Push(L, o);
			}
			else
			{
				LuaInterface.LuaTable self = LuaInterface.ToLua.CheckLuaTable(L, 2);
				// DelegateFactory receives the self table, so each invocation of the delegate
				// passes that table to the Lua function as its first argument.
				System.Delegate o2 = DelegateFactory.CreateDelegate(typeof(SC_API.callBackString), func, self);
				LuaInterface.ToLua.Push(L, o2);
			}
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}
}
