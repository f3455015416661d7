// Stand-in for tolua's runtime (LuaInterface) on KeraLua: LuaDLL, the C API calls the wraps make,
// plus the small types they name. No call here raises a Lua error: a check that fails throws a
// LuaException, and luaL_throw / toluaL_exception push the message and return ErrorMarker, which
// the trampoline (LuaState) hands to the Lua-side wrapper that raises the error.
using System;
using System.Reflection;
using System.Text;
using KeraLua;

namespace LuaInterface
{
    public delegate int LuaCSFunction(IntPtr luaState);

    public enum LuaTypes
    {
        LUA_TNONE = -1,
        LUA_TNIL = 0,
        LUA_TBOOLEAN = 1,
        LUA_TLIGHTUSERDATA = 2,
        LUA_TNUMBER = 3,
        LUA_TSTRING = 4,
        LUA_TTABLE = 5,
        LUA_TFUNCTION = 6,
        LUA_TUSERDATA = 7,
        LUA_TTHREAD = 8,
    }

    public enum LuaGCOptions
    {
        LUA_GCSTOP = 0,
        LUA_GCRESTART = 1,
        LUA_GCCOLLECT = 2,
        LUA_GCCOUNT = 3,
        LUA_GCCOUNTB = 4,
        LUA_GCSTEP = 5,
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class NoToLuaAttribute : Attribute
    {
    }

    public class LuaException : Exception
    {
        public LuaException(string message) : base(message)
        {
        }
    }

    public static class LuaDLL
    {
        // What a LuaCSFunction returns after pushing an error message.
        public const int ErrorMarker = -1;

        internal static Lua S(IntPtr L)
        {
            return Lua.FromIntPtr(L);
        }

        public static int lua_gettop(IntPtr L)
        {
            return S(L).GetTop();
        }

        public static LuaTypes lua_type(IntPtr L, int index)
        {
            return (LuaTypes)(int)S(L).Type(index);
        }

        public static void lua_pushboolean(IntPtr L, bool value)
        {
            S(L).PushBoolean(value);
        }

        public static void lua_pushinteger(IntPtr L, long value)
        {
            S(L).PushInteger(value);
        }

        // Lua 5.4 integers are 64-bit, so an int64 is kept exactly.
        public static void tolua_pushint64(IntPtr L, long value)
        {
            S(L).PushInteger(value);
        }

        public static void lua_pushnumber(IntPtr L, double value)
        {
            S(L).PushNumber(value);
        }

        public static void lua_pushstring(IntPtr L, string value)
        {
            if (value == null)
                S(L).PushNil();
            else
                S(L).PushBuffer(Encoding.UTF8.GetBytes(value));
        }

        public static bool lua_toboolean(IntPtr L, int index)
        {
            return S(L).ToBoolean(index);
        }

        public static double lua_tonumber(IntPtr L, int index)
        {
            return S(L).ToNumber(index);
        }

        public static double luaL_checknumber(IntPtr L, int index)
        {
            Lua lua = S(L);
            if (!lua.IsNumber(index))
                throw ArgError(L, index, "number");
            return lua.ToNumber(index);
        }

        public static bool luaL_checkboolean(IntPtr L, int index)
        {
            if (lua_type(L, index) != LuaTypes.LUA_TBOOLEAN)
                throw ArgError(L, index, "boolean");
            return S(L).ToBoolean(index);
        }

        public static int luaL_throw(IntPtr L, string message)
        {
            lua_pushstring(L, message);
            return ErrorMarker;
        }

        public static int toluaL_exception(IntPtr L, Exception e, string message = null)
        {
            while (e is TargetInvocationException && e.InnerException != null)
                e = e.InnerException;
            return luaL_throw(L, message ?? e.Message);
        }

        internal static LuaException ArgError(IntPtr L, int index, string expected)
        {
            return new LuaException(string.Format("bad argument #{0} ({1} expected, got {2})", index, expected, S(L).TypeName(index)));
        }
    }
}
