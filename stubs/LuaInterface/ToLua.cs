// Stand-in for tolua's runtime (LuaInterface) on KeraLua: ToLua and TypeChecker, moving values
// between the Lua stack and C#. Checks that fail throw a LuaException (never a Lua error); the
// wraps' catch blocks turn it into toluaL_exception.
// Numbers: a Lua integer comes back as long, a Lua float as double. Colors travel as tables
// {r, g, b, a}. Other objects travel as userdata handles (LuaState.PushObject).
using System;
using System.Collections.Generic;
using System.Text;
using KeraLua;
using UnityEngine;

namespace LuaInterface
{
    public static class ToLua
    {
        public static void CheckArgsCount(IntPtr L, int count)
        {
            int n = LuaDLL.lua_gettop(L);
            if (n != count)
                throw new LuaException(string.Format("no overload for method takes '{0}' arguments (expected {1})", n, count));
        }

        public static object ToObject(IntPtr L, int index)
        {
            return LuaState.Get(L).ToObject(L, index);
        }

        public static object ToVarObject(IntPtr L, int index)
        {
            Lua s = LuaDLL.S(L);
            switch (s.Type(index))
            {
                case LuaType.Boolean:
                    return s.ToBoolean(index);
                case LuaType.Number:
                    if (s.IsInteger(index))
                        return s.ToInteger(index);
                    return s.ToNumber(index);
                case LuaType.String:
                    return ToString(L, index);
                case LuaType.Table:
                    return new LuaTable(LuaState.Get(L), L, index);
                case LuaType.Function:
                    return new LuaFunction(LuaState.Get(L), L, index);
                case LuaType.UserData:
                    return ToObject(L, index);
                default:
                    return null;
            }
        }

        public static object[] ToParamsObject(IntPtr L, int start, int count)
        {
            object[] list = new object[Math.Max(count, 0)];
            for (int i = 0; i < list.Length; i++)
                list[i] = ToVarObject(L, start + i);
            return list;
        }

        public static string ToString(IntPtr L, int index)
        {
            Lua s = LuaDLL.S(L);
            LuaType t = s.Type(index);
            if (t != LuaType.String && t != LuaType.Number)
                return null;
            return Encoding.UTF8.GetString(s.ToBuffer(index, false));
        }

        public static string CheckString(IntPtr L, int index)
        {
            LuaTypes t = LuaDLL.lua_type(L, index);
            if (t == LuaTypes.LUA_TNIL)
                return null;
            if (t != LuaTypes.LUA_TSTRING && t != LuaTypes.LUA_TNUMBER)
                throw LuaDLL.ArgError(L, index, "string");
            return ToString(L, index);
        }

        public static byte[] CheckByteBuffer(IntPtr L, int index)
        {
            LuaTypes t = LuaDLL.lua_type(L, index);
            if (t == LuaTypes.LUA_TNIL)
                return null;
            if (t == LuaTypes.LUA_TSTRING)
                return LuaDLL.S(L).ToBuffer(index, false);
            byte[] bytes = ToObject(L, index) as byte[];
            if (bytes == null)
                throw LuaDLL.ArgError(L, index, "byte[]");
            return bytes;
        }

        public static LuaFunction ToLuaFunction(IntPtr L, int index)
        {
            return LuaDLL.lua_type(L, index) == LuaTypes.LUA_TFUNCTION ? new LuaFunction(LuaState.Get(L), L, index) : null;
        }

        public static LuaFunction CheckLuaFunction(IntPtr L, int index)
        {
            LuaTypes t = LuaDLL.lua_type(L, index);
            if (t != LuaTypes.LUA_TFUNCTION && t != LuaTypes.LUA_TNIL)
                throw LuaDLL.ArgError(L, index, "function");
            return ToLuaFunction(L, index);
        }

        public static LuaTable ToLuaTable(IntPtr L, int index)
        {
            return LuaDLL.lua_type(L, index) == LuaTypes.LUA_TTABLE ? new LuaTable(LuaState.Get(L), L, index) : null;
        }

        public static LuaTable CheckLuaTable(IntPtr L, int index)
        {
            LuaTypes t = LuaDLL.lua_type(L, index);
            if (t != LuaTypes.LUA_TTABLE && t != LuaTypes.LUA_TNIL)
                throw LuaDLL.ArgError(L, index, "table");
            return ToLuaTable(L, index);
        }

        // A userdata whose object is a `type`, or nil (null).
        public static object CheckObject(IntPtr L, int index, Type type)
        {
            if (LuaDLL.lua_type(L, index) == LuaTypes.LUA_TNIL)
                return null;
            object o = ToObject(L, index);
            if (o == null || !type.IsInstanceOfType(o))
                throw LuaDLL.ArgError(L, index, type.FullName);
            return o;
        }

        // As CheckObject; a destroyed engine object reads as null, as Unity's == null says.
        public static object CheckUnityObject(IntPtr L, int index, Type type)
        {
            object o = CheckObject(L, index, type);
            UnityEngine.Object uo = o as UnityEngine.Object;
            return uo == null ? null : o;
        }

        // Any Lua value that TypeChecker accepts for `type`, as ToVarObject reads it.
        public static object CheckVarObject(IntPtr L, int index, Type type)
        {
            if (!TypeChecker.CheckType(L, type, index))
                throw LuaDLL.ArgError(L, index, type.FullName);
            if (type == typeof(Color) && LuaDLL.lua_type(L, index) == LuaTypes.LUA_TTABLE)
                return ToColor(L, index);
            return ToVarObject(L, index);
        }

        public static T[] CheckObjectArray<T>(IntPtr L, int index)
        {
            LuaTypes t = LuaDLL.lua_type(L, index);
            if (t == LuaTypes.LUA_TNIL)
                return null;
            if (t == LuaTypes.LUA_TUSERDATA && ToObject(L, index) is T[])
                return (T[])ToObject(L, index);
            if (t != LuaTypes.LUA_TTABLE)
                throw LuaDLL.ArgError(L, index, typeof(T).Name + "[]");
            using (LuaTable table = new LuaTable(LuaState.Get(L), L, index))
            {
                T[] list = new T[table.Length];
                for (int i = 0; i < list.Length; i++)
                {
                    object o = table[i + 1];
                    if (o != null && !(o is T))
                        throw new LuaException(string.Format("bad argument #{0} (element {1} is not a {2})", index, i + 1, typeof(T).Name));
                    list[i] = (T)o;
                }
                return list;
            }
        }

        public static Color ToColor(IntPtr L, int index)
        {
            Lua s = LuaDLL.S(L);
            if (s.Type(index) == LuaType.UserData && ToObject(L, index) is Color)
                return (Color)ToObject(L, index);
            if (s.Type(index) != LuaType.Table)
                throw LuaDLL.ArgError(L, index, "Color");
            index = s.AbsIndex(index);
            return new Color(Field(s, index, "r", 0), Field(s, index, "g", 0), Field(s, index, "b", 0), Field(s, index, "a", 1));
        }

        static float Field(Lua s, int table, string name, float fallback)
        {
            s.PushString(name);
            s.RawGet(table);
            float v = s.IsNumber(-1) ? (float)s.ToNumber(-1) : fallback;
            s.Pop(1);
            return v;
        }

        static void PushColor(IntPtr L, Color c)
        {
            Lua s = LuaDLL.S(L);
            s.CreateTable(0, 4);
            s.PushNumber(c.r);
            s.SetField(-2, "r");
            s.PushNumber(c.g);
            s.SetField(-2, "g");
            s.PushNumber(c.b);
            s.SetField(-2, "b");
            s.PushNumber(c.a);
            s.SetField(-2, "a");
        }

        public static void Push(IntPtr L, object o)
        {
            Lua s = LuaDLL.S(L);
            if (o == null)
            {
                s.PushNil();
                return;
            }
            if (o is LuaBaseRef)
            {
                ((LuaBaseRef)o).Push(L);
                return;
            }
            if (o is Color)
            {
                PushColor(L, (Color)o);
                return;
            }
            if (o is Enum)
            {
                PushObject(L, o);
                return;
            }
            switch (Type.GetTypeCode(o.GetType()))
            {
                case TypeCode.String:
                    LuaDLL.lua_pushstring(L, (string)o);
                    break;
                case TypeCode.Boolean:
                    s.PushBoolean((bool)o);
                    break;
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.Char:
                    s.PushInteger(Convert.ToInt64(o));
                    break;
                case TypeCode.UInt64:
                    s.PushInteger(unchecked((long)(ulong)o));
                    break;
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    s.PushNumber(Convert.ToDouble(o));
                    break;
                default:
                    PushObject(L, o);
                    break;
            }
        }

        public static void PushObject(IntPtr L, object o)
        {
            LuaState.Get(L).PushObject(L, o);
        }

        public static void PushValue(IntPtr L, ValueType v)
        {
            LuaState.Get(L).PushObject(L, v);
        }

        // Writes a changed value type back into the userdata it was read from.
        public static void SetBack(IntPtr L, int index, object o)
        {
            LuaState.Get(L).SetBack(L, index, o);
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int op_ToString(IntPtr L)
        {
            object o = ToObject(L, 1);
            LuaDLL.lua_pushstring(L, o == null ? "null" : o.ToString());
            return 1;
        }
    }

    public static class TypeChecker
    {
        // True when each slot from `begin` holds a value of the matching type (overload choice).
        public static bool CheckTypes(IntPtr L, int begin, params Type[] types)
        {
            for (int i = 0; i < types.Length; i++)
            {
                if (!CheckType(L, types[i], begin + i))
                    return false;
            }
            return true;
        }

        internal static bool CheckType(IntPtr L, Type t, int index)
        {
            if (t == typeof(object))
                return true;
            switch (LuaDLL.lua_type(L, index))
            {
                case LuaTypes.LUA_TNIL:
                    return !t.IsValueType || Nullable.GetUnderlyingType(t) != null;
                case LuaTypes.LUA_TNUMBER:
                    return t.IsPrimitive && t != typeof(bool) && t != typeof(IntPtr) || t == typeof(decimal) || t.IsEnum;
                case LuaTypes.LUA_TSTRING:
                    return t == typeof(string) || t == typeof(byte[]);
                case LuaTypes.LUA_TBOOLEAN:
                    return t == typeof(bool);
                case LuaTypes.LUA_TTABLE:
                    return t == typeof(LuaTable) || t == typeof(Color);
                case LuaTypes.LUA_TFUNCTION:
                    return t == typeof(LuaFunction) || typeof(Delegate).IsAssignableFrom(t);
                case LuaTypes.LUA_TUSERDATA:
                    return t.IsInstanceOfType(ToLua.ToObject(L, index));
                default:
                    return false;
            }
        }

        // Converts what ToVarObject gave to a parameter's type (numbers, enums); others as they are.
        public static object ChangeType(object o, Type t)
        {
            if (o == null || t.IsInstanceOfType(o))
                return o;
            if (t.IsEnum)
                return Enum.ToObject(t, Convert.ToInt64(o));
            if (o is IConvertible && (t.IsPrimitive || t == typeof(decimal) || t == typeof(string)))
                return Convert.ChangeType(o, t, System.Globalization.CultureInfo.InvariantCulture);
            return o;
        }
    }
}
