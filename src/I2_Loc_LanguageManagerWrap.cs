/*
 * Exposes the static members of I2.Loc.LanguageManager to Lua as a static library named
 * LanguageManager. Register has to run against a LuaState before Lua can call any of them. Each
 * wrapper reads its arguments from the Lua stack, calls the matching LanguageManager member and
 * pushes any result. It then returns how many values it pushed. Any exception thrown on the way is
 * turned into a Lua error by toluaL_exception instead of crossing back into native code.
 */
using System;
using LuaInterface;

public class I2_Loc_LanguageManagerWrap {
	public static void Register(LuaState L) {
		// Every RegFunction and RegVar call must sit between BeginStaticLibs and EndStaticLibs so
		// that it lands in the LanguageManager table.
		L.BeginStaticLibs("LanguageManager");
		L.RegFunction("SetLanguage", SetLanguage);
		L.RegFunction("AddHandler", AddHandler);
		L.RegFunction("RemoveHandler", RemoveHandler);
		L.RegFunction("GetLang", GetLang);
		L.RegFunction("GetCodeFromLang", GetCodeFromLang);
		L.RegFunction("GetAllLangExceptCurr", GetAllLangExceptCurr);
		L.RegFunction("GetAllLang", GetAllLang);
		L.RegFunction("GetAllLanguages", GetAllLanguages);
		L.RegFunction("RefreshGoogleLan", RefreshGoogleLan);
		L.RegFunction("RefreshLocalLan", RefreshLocalLan);
		// Passing null as the setter registers CurrentLanguage and CurrentLanguageName with a
		// getter only.
		L.RegVar("CurrentLanguage", get_CurrentLanguage, null);
		L.RegVar("CurrentLanguageName", get_CurrentLanguageName, null);
		L.EndStaticLibs();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetLanguage(IntPtr L) {
		try {
			// Exactly one argument is required; any other count throws, and the catch below
			// reports it as a Lua error.
			ToLua.CheckArgsCount(L, 1);
			System.String arg0 = ToLua.CheckString(L, 1);
			I2.Loc.LanguageManager.SetLanguage(arg0);
			return 0;
		}
		catch (Exception e) {
			// Returns whatever toluaL_exception yields after raising the C# exception as a Lua
			// error.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int AddHandler(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// The argument can be either a Lua function or an existing LangChangeHandler delegate
			// object, so its Lua type picks which path converts it.
			I2.Loc.LangHandler.LangChangeHandler arg0 = null; LuaTypes funcType1 = LuaDLL.lua_type(L, 1);

			if (funcType1 != LuaTypes.LUA_TFUNCTION)  {
				 // A value that is neither a function nor a LangChangeHandler makes CheckObject
				 // throw.
				 arg0 = (I2.Loc.LangHandler.LangChangeHandler)ToLua.CheckObject(L, 1, typeof(I2.Loc.LangHandler.LangChangeHandler));
			}
			else {
				LuaFunction func = ToLua.ToLuaFunction(L, 1);
				// DelegateFactory wraps the Lua function in a new LangChangeHandler delegate.
				arg0 = DelegateFactory.CreateDelegate(typeof(I2.Loc.LangHandler.LangChangeHandler), func) as I2.Loc.LangHandler.LangChangeHandler;
			}

			I2.Loc.LanguageManager.AddHandler(arg0);
			return 0;
		}
		catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int RemoveHandler(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			I2.Loc.LangHandler.LangChangeHandler arg0 = null; LuaTypes funcType1 = LuaDLL.lua_type(L, 1);

			if (funcType1 != LuaTypes.LUA_TFUNCTION)  {
				 arg0 = (I2.Loc.LangHandler.LangChangeHandler)ToLua.CheckObject(L, 1, typeof(I2.Loc.LangHandler.LangChangeHandler));
			}
			else {
				LuaFunction func = ToLua.ToLuaFunction(L, 1);
				// The delegate is built from the Lua function on each call, the same way as in
				// AddHandler.
				arg0 = DelegateFactory.CreateDelegate(typeof(I2.Loc.LangHandler.LangChangeHandler), func) as I2.Loc.LangHandler.LangChangeHandler;
			}

			I2.Loc.LanguageManager.RemoveHandler(arg0);
			return 0;
		}
		catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetLang(IntPtr L) {
		try {
			// Takes a variable number of arguments, so there is no count check: the first is the
			// key and the rest become parameters. For example, GetLang("k", 5, "x") gives count 3,
			// and arg1 holds the two values from stack slots 2 and 3.
			int count = LuaDLL.lua_gettop(L);
			System.String arg0 = ToLua.CheckString(L, 1);
			System.Object[] arg1 = ToLua.ToParamsObject(L, 2, count - 1);
			System.String o = I2.Loc.LanguageManager.GetLang(arg0, arg1);
			LuaDLL.lua_pushstring(L, o);
			// One value, the resulting string, was pushed.
			return 1;
		}
		catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetCodeFromLang(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			System.String arg0 = ToLua.CheckString(L, 1);
			System.String o = I2.Loc.LanguageManager.GetCodeFromLang(arg0);
			LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetAllLangExceptCurr(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 0);
			LuaTable o = I2.Loc.LanguageManager.GetAllLangExceptCurr();
			// The returned LuaTable is pushed as the table itself.
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetAllLang(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 0);
			LuaTable o = I2.Loc.LanguageManager.GetAllLang();
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetAllLanguages(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 0);
			System.Collections.Generic.List<System.String> o = I2.Loc.LanguageManager.GetAllLanguages();
			// The List is pushed as a C# object reference, unlike the LuaTable results of
			// GetAllLang and GetAllLangExceptCurr.
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int RefreshGoogleLan(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 0);
			I2.Loc.LanguageManager.RefreshGoogleLan();
			return 0;
		}
		catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int RefreshLocalLan(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			System.String arg0 = ToLua.CheckString(L, 1);
			I2.Loc.LanguageManager.RefreshLocalLan(arg0);
			return 0;
		}
		catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_CurrentLanguage(IntPtr L) {
		try {
			// Property getters skip argument checks and just push the current value.
			LuaDLL.lua_pushstring(L, I2.Loc.LanguageManager.CurrentLanguage);
			return 1;
		}
		catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_CurrentLanguageName(IntPtr L) {
		try {
			LuaDLL.lua_pushstring(L, I2.Loc.LanguageManager.CurrentLanguageName);
			return 1;
		}
		catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
