/// <summary>
/// Binds the UnityEngine.UI.ColorBlock struct to Lua through ToLua, giving scripts a constructor,
/// equality, hashing and get/set access to its four colors, multiplier and fade duration.
/// ColorBlock is a value type, so reading the Lua value at stack index 1 yields an unboxed copy.
/// Each method that may change that copy writes it back with ToLua.SetBack, so the Lua-side value
/// matches it afterwards. Getters push one value and return 1, setters return 0, and managed
/// exceptions become Lua errors. Property callbacks replace the error text with a nil-index message
/// when the value at index 1 could not be read as an object.
/// </summary>
public class UnityEngine_UI_ColorBlockWrap
{
	/// <summary>
	/// __eq maps Lua's == operator to op_Equality, and __tostring reuses ToLua's generic string
	/// conversion.
	/// </summary>
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.UI.ColorBlock), null, null);
		L.RegFunction("New", _CreateUnityEngine_UI_ColorBlock);
		L.RegFunction("Equals", Equals);
		L.RegFunction("GetHashCode", GetHashCode);
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		L.RegVar("normalColor", get_normalColor, set_normalColor);
		L.RegVar("highlightedColor", get_highlightedColor, set_highlightedColor);
		L.RegVar("pressedColor", get_pressedColor, set_pressedColor);
		L.RegVar("disabledColor", get_disabledColor, set_disabledColor);
		L.RegVar("colorMultiplier", get_colorMultiplier, set_colorMultiplier);
		L.RegVar("fadeDuration", get_fadeDuration, set_fadeDuration);
		// No setter is passed, so Lua can read the static default block but not replace it.
		L.RegVar("defaultColorBlock", get_defaultColorBlock, null);
		L.EndClass();
	}

	/// <summary>
	/// Pushes a new ColorBlock by value with every field at its type default, not copied from
	/// defaultColorBlock; no stack arguments are read.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int _CreateUnityEngine_UI_ColorBlock(System.IntPtr L)
	{
		LuaInterface.ToLua.PushValue(L, new UnityEngine.UI.ColorBlock());
		return 1;
	}

	/// <summary>
	/// Picks between the two Equals overloads by argument count and types, then pushes the boolean
	/// result.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Equals(System.IntPtr L)
	{
		try
		{
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			// The ColorBlock-to-ColorBlock check must come first, because typeof(object) in the
			// next branch accepts any second argument and would always route the call to the
			// object overload.
			if (count == 2 && LuaInterface.TypeChecker.CheckTypes(L, 1, typeof(UnityEngine.UI.ColorBlock), typeof(UnityEngine.UI.ColorBlock)))
			{
				UnityEngine.UI.ColorBlock obj = (UnityEngine.UI.ColorBlock)LuaInterface.ToLua.ToObject(L, 1);
				UnityEngine.UI.ColorBlock arg0 = (UnityEngine.UI.ColorBlock)LuaInterface.ToLua.ToObject(L, 2);
				bool o = obj.Equals(arg0);
				LuaInterface.LuaDLL.lua_pushboolean(L, o);
				// Writes obj back to index 1 so the Lua value stays in step with the copy the call
				// ran on.
				LuaInterface.ToLua.SetBack(L, 1, obj);
				return 1;
			}
			else if (count == 2 && LuaInterface.TypeChecker.CheckTypes(L, 1, typeof(UnityEngine.UI.ColorBlock), typeof(object)))
			{
				UnityEngine.UI.ColorBlock obj = (UnityEngine.UI.ColorBlock)LuaInterface.ToLua.ToObject(L, 1);
				System.Object arg0 = LuaInterface.ToLua.ToVarObject(L, 2);
				bool o = obj.Equals(arg0);
				LuaInterface.LuaDLL.lua_pushboolean(L, o);
				LuaInterface.ToLua.SetBack(L, 1, obj);
				return 1;
			}
			else
			{
				// Reached when the count is not 2 or the first argument is not a ColorBlock.
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: UnityEngine.UI.ColorBlock.Equals");
			}
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetHashCode(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// CheckObject rejects anything but a ColorBlock before the hash is taken.
			UnityEngine.UI.ColorBlock obj = (UnityEngine.UI.ColorBlock)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.UI.ColorBlock));
			LuaInterface.LuaDLL.lua_pushinteger(L, obj.GetHashCode());
			LuaInterface.ToLua.SetBack(L, 1, obj);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int op_Equality(System.IntPtr L)
	{
		try
		{
			// Only the count is checked; the unboxing casts do no type test, so a nil operand or
			// one of another type throws on the cast and reaches Lua through the catch.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.UI.ColorBlock arg0 = (UnityEngine.UI.ColorBlock)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.UI.ColorBlock arg1 = (UnityEngine.UI.ColorBlock)LuaInterface.ToLua.ToObject(L, 2);
			bool o = arg0 == arg1;
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_normalColor(System.IntPtr L)
	{
		// o is declared outside the try so the catch can tell a failed read of index 1 (o still
		// null) from a later failure and pick the nil-index message; every property callback below
		// repeats this.
		object o = null;
		
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.UI.ColorBlock obj = (UnityEngine.UI.ColorBlock)o;
			UnityEngine.Color ret = obj.normalColor;
			// Pushed as a Lua color value; no SetBack is needed because the getter leaves obj
			// unchanged.
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index normalColor on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_highlightedColor(System.IntPtr L)
	{
		object o = null;
		
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.UI.ColorBlock obj = (UnityEngine.UI.ColorBlock)o;
			UnityEngine.Color ret = obj.highlightedColor;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index highlightedColor on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_pressedColor(System.IntPtr L)
	{
		object o = null;
		
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.UI.ColorBlock obj = (UnityEngine.UI.ColorBlock)o;
			UnityEngine.Color ret = obj.pressedColor;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index pressedColor on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_disabledColor(System.IntPtr L)
	{
		object o = null;
		
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.UI.ColorBlock obj = (UnityEngine.UI.ColorBlock)o;
			UnityEngine.Color ret = obj.disabledColor;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index disabledColor on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_colorMultiplier(System.IntPtr L)
	{
		object o = null;
		
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.UI.ColorBlock obj = (UnityEngine.UI.ColorBlock)o;
			// Float fields are pushed as plain Lua numbers.
			float ret = obj.colorMultiplier;
			LuaInterface.LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index colorMultiplier on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_fadeDuration(System.IntPtr L)
	{
		object o = null;
		
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.UI.ColorBlock obj = (UnityEngine.UI.ColorBlock)o;
			float ret = obj.fadeDuration;
			LuaInterface.LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index fadeDuration on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_defaultColorBlock(System.IntPtr L)
	{
		try
		{
			// Reads the static property, so the stack is not examined for an instance.
			LuaInterface.ToLua.PushValue(L, UnityEngine.UI.ColorBlock.defaultColorBlock);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_normalColor(System.IntPtr L)
	{
		object o = null;
		
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.UI.ColorBlock obj = (UnityEngine.UI.ColorBlock)o;
			// The new color is read from index 2, after the target struct at index 1.
			UnityEngine.Color arg0 = LuaInterface.ToLua.ToColor(L, 2);
			obj.normalColor = arg0;
			// Without this SetBack the assignment would change only the local copy obj, and the
			// Lua value at index 1 would keep its old normalColor; every setter below has the same
			// step.
			LuaInterface.ToLua.SetBack(L, 1, obj);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index normalColor on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_highlightedColor(System.IntPtr L)
	{
		object o = null;
		
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.UI.ColorBlock obj = (UnityEngine.UI.ColorBlock)o;
			UnityEngine.Color arg0 = LuaInterface.ToLua.ToColor(L, 2);
			obj.highlightedColor = arg0;
			LuaInterface.ToLua.SetBack(L, 1, obj);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index highlightedColor on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_pressedColor(System.IntPtr L)
	{
		object o = null;
		
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.UI.ColorBlock obj = (UnityEngine.UI.ColorBlock)o;
			UnityEngine.Color arg0 = LuaInterface.ToLua.ToColor(L, 2);
			obj.pressedColor = arg0;
			LuaInterface.ToLua.SetBack(L, 1, obj);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index pressedColor on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_disabledColor(System.IntPtr L)
	{
		object o = null;
		
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.UI.ColorBlock obj = (UnityEngine.UI.ColorBlock)o;
			UnityEngine.Color arg0 = LuaInterface.ToLua.ToColor(L, 2);
			obj.disabledColor = arg0;
			LuaInterface.ToLua.SetBack(L, 1, obj);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index disabledColor on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_colorMultiplier(System.IntPtr L)
	{
		object o = null;
		
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.UI.ColorBlock obj = (UnityEngine.UI.ColorBlock)o;
			// luaL_checknumber requires a number at index 2; the double it returns is narrowed to
			// float, so 0.1 is stored as the nearest float, about 0.100000001.
			float arg0 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.colorMultiplier = arg0;
			LuaInterface.ToLua.SetBack(L, 1, obj);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index colorMultiplier on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_fadeDuration(System.IntPtr L)
	{
		object o = null;
		
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.UI.ColorBlock obj = (UnityEngine.UI.ColorBlock)o;
			// Narrowed the same way as colorMultiplier and stored with no range check here, so for
			// example a negative duration passes through unchanged.
			float arg0 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.fadeDuration = arg0;
			LuaInterface.ToLua.SetBack(L, 1, obj);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index fadeDuration on a nil value" : e.Message);
		}
	}
}
