/*
 * Exposes Unity UI FontData to Lua scripts through tolua. Register builds a Lua class whose
 * entries are a zero-argument constructor, a string conversion, a read-only static default and one
 * getter/setter pair per property. Each callback receives the raw Lua state. Getters read the
 * FontData instance from stack slot 1 and push one value; setters read the instance from slot 1
 * and the new value from slot 2, and push nothing. Exceptions inside a callback are caught and
 * passed to toluaL_exception, so they surface to the script as Lua errors.
 */
using LuaInterface;

public class UnityEngine_UI_FontDataWrap
{
	/// <summary>
	/// Every RegFunction and RegVar call sits between BeginClass and EndClass, so each name lands
	/// on the FontData class table; the base type given is plain object.
	/// </summary>
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.UI.FontData), typeof(object));
		// New maps to the constructor callback, and __tostring lets Lua's tostring and string
		// concatenation describe the instance through ToLua's shared converter.
		L.RegFunction("New", _CreateUnityEngine_UI_FontData);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		// Passing null as the setter makes defaultFontData read-only from Lua; its getter reads a
		// static member and ignores the stack.
		L.RegVar("defaultFontData", get_defaultFontData, null);
		L.RegVar("font", get_font, set_font);
		L.RegVar("fontSize", get_fontSize, set_fontSize);
		L.RegVar("fontStyle", get_fontStyle, set_fontStyle);
		L.RegVar("bestFit", get_bestFit, set_bestFit);
		L.RegVar("minSize", get_minSize, set_minSize);
		L.RegVar("maxSize", get_maxSize, set_maxSize);
		L.RegVar("alignment", get_alignment, set_alignment);
		L.RegVar("alignByGeometry", get_alignByGeometry, set_alignByGeometry);
		L.RegVar("richText", get_richText, set_richText);
		L.RegVar("horizontalOverflow", get_horizontalOverflow, set_horizontalOverflow);
		L.RegVar("verticalOverflow", get_verticalOverflow, set_verticalOverflow);
		L.RegVar("lineSpacing", get_lineSpacing, set_lineSpacing);
		L.EndClass();
	}

	/// <summary>
	/// Constructor callback. lua_gettop counts the arguments, and only a call with none builds an
	/// instance, so FontData.New() returns one object while FontData.New(1) raises "invalid
	/// arguments to ctor method".
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int _CreateUnityEngine_UI_FontData(System.IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			if (count == 0)
			{
				UnityEngine.UI.FontData obj = new UnityEngine.UI.FontData();
				// The new instance is pushed as a Lua object, and returning 1 tells Lua that one
				// result is on the stack.
				ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: UnityEngine.UI.FontData.New");
			}
		}
		catch (System.Exception e)
		{
			// Any exception from construction or from the push becomes a Lua error here.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_defaultFontData(System.IntPtr L)
	{
		try
		{
			ToLua.PushObject(L, UnityEngine.UI.FontData.defaultFontData);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Shape shared by every getter: o is declared outside the try so the catch can tell whether
	/// the receiver itself was missing.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_font(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			// If slot 1 holds nil, o is null and the cast still succeeds, so reading self.font
			// throws a NullReferenceException. The catch then reports "attempt to index font on a
			// nil value" rather than the raw exception text. A value of another type fails the
			// cast instead, and that exception's message is passed on.
			UnityEngine.UI.FontData self = (UnityEngine.UI.FontData)o;
			UnityEngine.Font ret = self.font;
			// Font is a Unity object and enum values also go through ToLua.Push, while plain ints,
			// bools and floats use the direct LuaDLL push calls.
			ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index font on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_fontSize(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.UI.FontData self = (UnityEngine.UI.FontData)o;
			int ret = self.fontSize;
			// fontSize is pushed as a Lua integer, so scripts see a whole number.
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index fontSize on a nil value" : e.Message);
		}
	}

	/// <summary>
	/// fontStyle comes back as a FontStyle enum value pushed by ToLua.Push, not as a bare integer.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_fontStyle(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.UI.FontData self = (UnityEngine.UI.FontData)o;
			UnityEngine.FontStyle ret = self.fontStyle;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index fontStyle on a nil value" : e.Message);
		}
	}

	/// <summary>
	/// Boolean getters such as bestFit push a real Lua boolean, so false stays false rather than
	/// becoming 0.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_bestFit(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.UI.FontData self = (UnityEngine.UI.FontData)o;
			bool ret = self.bestFit;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index bestFit on a nil value" : e.Message);
		}
	}

	/// <summary>
	/// minSize and maxSize are read separately; each getter returns only its own stored value.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_minSize(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.UI.FontData self = (UnityEngine.UI.FontData)o;
			int ret = self.minSize;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index minSize on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_maxSize(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.UI.FontData self = (UnityEngine.UI.FontData)o;
			int ret = self.maxSize;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index maxSize on a nil value" : e.Message);
		}
	}

	/// <summary>
	/// alignment is a TextAnchor enum and follows the same path as fontStyle.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_alignment(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.UI.FontData self = (UnityEngine.UI.FontData)o;
			UnityEngine.TextAnchor ret = self.alignment;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index alignment on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_alignByGeometry(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.UI.FontData self = (UnityEngine.UI.FontData)o;
			bool ret = self.alignByGeometry;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index alignByGeometry on a nil value" : e.Message);
		}
	}

	/// <summary>
	/// richText uses the boolean getter shape; the nil-receiver message names richText so the
	/// script error points at the property touched.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_richText(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.UI.FontData self = (UnityEngine.UI.FontData)o;
			bool ret = self.richText;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index richText on a nil value" : e.Message);
		}
	}

	/// <summary>
	/// The two overflow getters push HorizontalWrapMode and VerticalWrapMode values through
	/// ToLua.Push.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_horizontalOverflow(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.UI.FontData self = (UnityEngine.UI.FontData)o;
			UnityEngine.HorizontalWrapMode ret = self.horizontalOverflow;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index horizontalOverflow on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_verticalOverflow(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.UI.FontData self = (UnityEngine.UI.FontData)o;
			UnityEngine.VerticalWrapMode ret = self.verticalOverflow;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index verticalOverflow on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_lineSpacing(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.UI.FontData self = (UnityEngine.UI.FontData)o;
			float ret = self.lineSpacing;
			// lineSpacing is a float pushed as a Lua number, a double, so the widening loses
			// nothing.
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index lineSpacing on a nil value" : e.Message);
		}
	}

	/// <summary>
	/// Setters follow the getter shape but return 0 because they push no results; the receiver is
	/// in slot 1 and the new value in slot 2.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_font(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.UI.FontData self = (UnityEngine.UI.FontData)o;
			// CheckUnityObject checks slot 2 against Font before the cast, so a value of the wrong
			// type fails here and self.font is not assigned.
			UnityEngine.Font arg0 = (UnityEngine.Font)ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.Font));
			self.font = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index font on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_fontSize(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.UI.FontData self = (UnityEngine.UI.FontData)o;
			// luaL_checknumber returns a double and the int cast truncates toward zero, so 12.9
			// stores 12 and -2.5 stores -2.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			self.fontSize = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index fontSize on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_fontStyle(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.UI.FontData self = (UnityEngine.UI.FontData)o;
			// CheckObject reads slot 2 checked against FontStyle, and the cast then unboxes it
			// into the enum.
			UnityEngine.FontStyle arg0 = (UnityEngine.FontStyle)ToLua.CheckObject(L, 2, typeof(UnityEngine.FontStyle));
			self.fontStyle = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index fontStyle on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_bestFit(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.UI.FontData self = (UnityEngine.UI.FontData)o;
			// The new value is read with luaL_checkboolean before bestFit is assigned, so a failed
			// check leaves the old setting in place.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			self.bestFit = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index bestFit on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_minSize(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.UI.FontData self = (UnityEngine.UI.FontData)o;
			// Truncation applies here as it does for fontSize, so 7.99 stores 7. minSize is stored
			// on its own; nothing in this callback relates it to maxSize.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			self.minSize = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index minSize on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_maxSize(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.UI.FontData self = (UnityEngine.UI.FontData)o;
			// maxSize uses the same double-to-int truncation, so 40.5 stores 40.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			self.maxSize = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index maxSize on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_alignment(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.UI.FontData self = (UnityEngine.UI.FontData)o;
			// Same checked read and unboxing as fontStyle, with TextAnchor as the expected type.
			UnityEngine.TextAnchor arg0 = (UnityEngine.TextAnchor)ToLua.CheckObject(L, 2, typeof(UnityEngine.TextAnchor));
			self.alignment = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index alignment on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_alignByGeometry(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.UI.FontData self = (UnityEngine.UI.FontData)o;
			// alignByGeometry takes its boolean through the same check as bestFit.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			self.alignByGeometry = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index alignByGeometry on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_richText(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.UI.FontData self = (UnityEngine.UI.FontData)o;
			// richText is assigned only after its boolean argument passes the check.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			self.richText = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index richText on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_horizontalOverflow(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.UI.FontData self = (UnityEngine.UI.FontData)o;
			// The horizontal overflow value is checked against HorizontalWrapMode and then
			// unboxed.
			UnityEngine.HorizontalWrapMode arg0 = (UnityEngine.HorizontalWrapMode)ToLua.CheckObject(L, 2, typeof(UnityEngine.HorizontalWrapMode));
			self.horizontalOverflow = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index horizontalOverflow on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_verticalOverflow(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.UI.FontData self = (UnityEngine.UI.FontData)o;
			// The vertical overflow value is checked against VerticalWrapMode and then unboxed.
			UnityEngine.VerticalWrapMode arg0 = (UnityEngine.VerticalWrapMode)ToLua.CheckObject(L, 2, typeof(UnityEngine.VerticalWrapMode));
			self.verticalOverflow = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index verticalOverflow on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_lineSpacing(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.UI.FontData self = (UnityEngine.UI.FontData)o;
			// The double from luaL_checknumber is narrowed to float, so extra precision is lost;
			// 1.1 stores the nearest float value.
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			self.lineSpacing = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			// The last setter maps errors the same way: a nil receiver gives the nil-index
			// message, and any other failure keeps the exception's own message.
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index lineSpacing on a nil value" : e.Message);
		}
	}
}
