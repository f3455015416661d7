using System;
using System.Collections.Generic;
using System.Reflection;
using LuaInterface;

/// <summary>
/// Makes the C# delegates that call Lua functions, for the delegate types the wraps take:
/// EasyTouchUtil.EasyTouchHandler, LangHandler.LangChangeHandler, Action&lt;bool&gt;,
/// Action&lt;string&gt;, SC_API.OnUnpackProgressDelegate, OnUnpackOkDelegate, callBackString,
/// BestHTTP.OnRequestFinishedDelegate and OnDownloadProgressDelegate (each returns void and takes
/// up to three arguments). With a self table the function is called as self:func(...).
/// The same function and self give back the same delegate, so a handler added from Lua is removed
/// with the same function. A Lua error inside the call comes out as a LuaException.
/// </summary>
public class DelegateFactory
{
    static Dictionary<ValueTuple<Type, LuaFunction, LuaTable>, Delegate> made = new Dictionary<ValueTuple<Type, LuaFunction, LuaTable>, Delegate>();

    public static Delegate CreateDelegate(Type t, LuaFunction func)
    {
        return CreateDelegate(t, func, null);
    }

    public static Delegate CreateDelegate(Type t, LuaFunction func, LuaTable self)
    {
        if (func == null)
            return null;

        ValueTuple<Type, LuaFunction, LuaTable> key = new ValueTuple<Type, LuaFunction, LuaTable>(t, func, self);
        Delegate d;

        if (made.TryGetValue(key, out d))
            return d;

        MethodInfo invoke = t.GetMethod("Invoke");
        ParameterInfo[] ps = invoke == null ? null : invoke.GetParameters();

        if (ps == null || invoke.ReturnType != typeof(void) || ps.Length > 3)
            throw new NotSupportedException("DelegateFactory cannot make a " + t.FullName);

        MethodInfo call = typeof(LuaHandler).GetMethod("Call" + ps.Length);

        if (ps.Length > 0)
            call = call.MakeGenericMethod(Array.ConvertAll(ps, p => p.ParameterType));

        d = Delegate.CreateDelegate(t, new LuaHandler(func, self), call);

        made[key] = d;

        return d;
    }

    class LuaHandler
    {
        LuaFunction func;
        LuaTable self;

        public LuaHandler(LuaFunction func, LuaTable self)
        {
            this.func = func;
            this.self = self;
        }

        void Invoke(params object[] args)
        {
            if (self != null)
            {
                object[] withSelf = new object[args.Length + 1];
                withSelf[0] = self;
                args.CopyTo(withSelf, 1);
                args = withSelf;
            }

            func.Call(args);
        }

        public void Call0()
        {
            Invoke();
        }

        public void Call1<T1>(T1 a)
        {
            Invoke(a);
        }

        public void Call2<T1, T2>(T1 a, T2 b)
        {
            Invoke(a, b);
        }

        public void Call3<T1, T2, T3>(T1 a, T2 b, T3 c)
        {
            Invoke(a, b, c);
        }
    }
}
