/// <summary>
/// Exposes System.ComponentModel.Win32Exception to Lua scripts through the LuaInterface binding.
/// Register must run against a LuaState to declare the class, with ExternalException as its Lua
/// base, and to bind each static callback by name. Each callback reads its arguments from the Lua
/// stack, calls the matching .NET member, pushes any result and returns how many values it pushed.
/// A .NET exception is caught inside the callback and turned into a Lua error through
/// toluaL_exception rather than propagating out of it.
/// </summary>
public class System_ComponentModel_Win32ExceptionWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(System.ComponentModel.Win32Exception), typeof(System.Runtime.InteropServices.ExternalException), null);
		L.RegFunction("GetObjectData", new LuaInterface.LuaCSFunction(System_ComponentModel_Win32ExceptionWrap.GetObjectData));
		L.RegFunction("New", new LuaInterface.LuaCSFunction(System_ComponentModel_Win32ExceptionWrap._CreateSystem_ComponentModel_Win32Exception));
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
		// The setter argument is null, so NativeErrorCode is registered with only a getter.
		L.RegVar("NativeErrorCode", new LuaInterface.LuaCSFunction(System_ComponentModel_Win32ExceptionWrap.get_NativeErrorCode), null);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int _CreateSystem_ComponentModel_Win32Exception(System.IntPtr L)
	{
		int result;
		try
		{
			// The argument count selects the overload family; within one count the type checks are
			// tried in the order written, so with one argument a value accepted as string is
			// matched before the int constructor is considered.
			int num = LuaInterface.LuaDLL.lua_gettop(L);
			if (num == 0)
			{
				System.ComponentModel.Win32Exception o = new System.ComponentModel.Win32Exception();
				LuaInterface.ToLua.PushObject(L, o);
				result = 1;
			}
			else if (num == 1 && LuaInterface.TypeChecker.CheckTypes(L, 1, new System.Type[]
			{
				typeof(string)
			}))
			{
				string message = LuaInterface.ToLua.CheckString(L, 1);
				System.ComponentModel.Win32Exception o2 = new System.ComponentModel.Win32Exception(message);
				LuaInterface.ToLua.PushObject(L, o2);
				result = 1;
			}
			else if (num == 1 && LuaInterface.TypeChecker.CheckTypes(L, 1, new System.Type[]
			{
				typeof(int)
			}))
			{
				// The Lua number is cast to int, which truncates toward zero, so an argument of
				// 5.9 becomes error code 5.
				int error = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
				System.ComponentModel.Win32Exception o3 = new System.ComponentModel.Win32Exception(error);
				LuaInterface.ToLua.PushObject(L, o3);
				result = 1;
			}
			else if (num == 2 && LuaInterface.TypeChecker.CheckTypes(L, 1, new System.Type[]
			{
				typeof(string),
				typeof(System.Exception)
			}))
			{
				string message2 = LuaInterface.ToLua.CheckString(L, 1);
				System.Exception innerException = (System.Exception)LuaInterface.ToLua.CheckObject(L, 2, typeof(System.Exception));
				System.ComponentModel.Win32Exception o4 = new System.ComponentModel.Win32Exception(message2, innerException);
				LuaInterface.ToLua.PushObject(L, o4);
				result = 1;
			}
			else if (num == 2 && LuaInterface.TypeChecker.CheckTypes(L, 1, new System.Type[]
			{
				typeof(int),
				typeof(string)
			}))
			{
				int error2 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
				string message3 = LuaInterface.ToLua.CheckString(L, 2);
				System.ComponentModel.Win32Exception o5 = new System.ComponentModel.Win32Exception(error2, message3);
				LuaInterface.ToLua.PushObject(L, o5);
				result = 1;
			}
			else
			{
				// Reached when no overload matches, for example with three arguments or argument
				// types none of the checks accept, and it raises a Lua error naming the
				// constructor.
				result = LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: System.ComponentModel.Win32Exception.New");
			}
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetObjectData(System.IntPtr L)
	{
		int result;
		try
		{
			// Exactly three stack values are required: the exception itself, the SerializationInfo
			// and the StreamingContext.
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			System.ComponentModel.Win32Exception win32Exception = (System.ComponentModel.Win32Exception)LuaInterface.ToLua.CheckObject(L, 1, typeof(System.ComponentModel.Win32Exception));
			System.Runtime.Serialization.SerializationInfo info = (System.Runtime.Serialization.SerializationInfo)LuaInterface.ToLua.CheckObject(L, 2, typeof(System.Runtime.Serialization.SerializationInfo));
			System.Runtime.Serialization.StreamingContext context = (System.Runtime.Serialization.StreamingContext)LuaInterface.ToLua.CheckObject(L, 3, typeof(System.Runtime.Serialization.StreamingContext));
			win32Exception.GetObjectData(info, context);
			// Zero results are returned to Lua because the call only fills the supplied info
			// object.
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_NativeErrorCode(System.IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			// obj is assigned before the cast so the catch can tell a nil receiver apart from
			// other failures and report an indexing error on nil.
			obj = LuaInterface.ToLua.ToObject(L, 1);
			System.ComponentModel.Win32Exception win32Exception = (System.ComponentModel.Win32Exception)obj;
			int nativeErrorCode = win32Exception.NativeErrorCode;
			LuaInterface.LuaDLL.lua_pushinteger(L, nativeErrorCode);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index NativeErrorCode on a nil value" : e.Message);
		}
		return result;
	}
}
