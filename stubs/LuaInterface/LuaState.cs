// Stand-in for tolua's runtime (LuaInterface) on KeraLua: LuaState, a real Lua 5.4 state with the
// tolua registration API the wraps call, the object handles, `typeof` and `tolua.getmethod`.
// Every C# function reaches Lua through one trampoline: it never raises a Lua error (a longjmp over
// managed frames hangs the process on arm64); on failure it returns the error object ERR and the
// message, and the Lua-side wrapper (RUNTIME below) raises the error.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using KeraLua;

namespace LuaInterface
{
    public class LuaState : IDisposable
    {
        const string RUNTIME = @"
local ERR, gc, eq, tostr, field, typeof, getmethod, log = ...
local rawget, rawset, rawequal, error, setmetatable, tostring = rawget, rawset, rawequal, error, setmetatable, tostring
local info = {}
local function chk(a, ...)
    if rawequal(a, ERR) then error((...), 0) end
    return a, ...
end
local function wrap(f) return function(...) return chk(f(...)) end end
local function index(c, o, k)
    repeat
        local v = rawget(c, k)
        if v ~= nil then return v end
        local i = info[c]
        v = i.get[k]
        if v then return v(o) end
        c = i.base
    until c == nil
end
local function newindex(c, o, k, v)
    repeat
        local i = info[c]
        local s = i.set[k]
        if s then return s(o, v) end
        if i.get[k] then error('field or property ' .. k .. ' is read-only', 2) end
        c = i.base
    until c == nil
    error('field or property ' .. tostring(k) .. ' does not exist', 2)
end
gc, eq, tostr, field = wrap(gc), wrap(eq), wrap(tostr), wrap(field)
_G.typeof = wrap(typeof)
log = wrap(log)
function print(...)
    local t = table.pack(...)
    for i = 1, t.n do t[i] = tostring(t[i]) end
    log(table.concat(t, '\t', 1, t.n))
end
tolua = { getmethod = wrap(getmethod) }
local rt = {}
function rt.class(parent, name)
    local c = parent and rawget(parent, name)
    if type(c) ~= 'table' then
        c = {}
        if parent then rawset(parent, name, c) end
    end
    info[c] = { get = {}, set = {} }
    c.__index = function(o, k) return index(c, o, k) end
    c.__newindex = function(o, k, v) return newindex(c, o, k, v) end
    c.__gc, c.__eq, c.__tostring = gc, eq, tostr
    setmetatable(c, { __index = c.__index, __newindex = c.__newindex })
    return c
end
function rt.base(c, b) info[c].base = b end
function rt.func(c, name, f) rawset(c, name, wrap(f)) end
function rt.var(c, name, g, s)
    info[c].get[name] = g and wrap(g)
    info[c].set[name] = s and wrap(s)
end
rt.object = { __index = field, __gc = gc, __eq = eq, __tostring = tostr }
rt.cache = setmetatable({}, { __mode = 'v' })
return rt
";
        const long Magic = 0x746F6C7561L;
        static readonly IntPtr ERR = new IntPtr(0x70A1);
        static readonly List<LuaCSFunction> funcs = new List<LuaCSFunction>();
        static readonly Dictionary<LuaCSFunction, int> funcIds = new Dictionary<LuaCSFunction, int>();
        static readonly KeraLua.LuaFunction trampoline = Trampoline;
        static readonly Dictionary<IntPtr, LuaState> states = new Dictionary<IntPtr, LuaState>();
        static IntPtr lastL;
        static LuaState last;

        internal readonly Lua lua;
        internal readonly IntPtr L;
        bool disposed;
        int rtClass, rtBase, rtFunc, rtVar, objectMeta, cacheRef;
        readonly Dictionary<Type, int> classRefs = new Dictionary<Type, int>();
        readonly Dictionary<Type, Type> declaredBase = new Dictionary<Type, Type>();
        readonly Dictionary<Type, int> metaCache = new Dictionary<Type, int>();
        readonly Dictionary<long, object> objects = new Dictionary<long, object>();
        readonly Dictionary<object, long> ids = new Dictionary<object, long>(ReferenceEqualityComparer.Instance);
        readonly ConcurrentQueue<int> deadRefs = new ConcurrentQueue<int>();
        long nextId;
        Type methodType;
        ConstructorInfo methodCtor;
        MethodInfo methodCall, methodDestroy;

        public LuaState()
        {
            lua = new Lua(true);
            L = lua.Handle;
            lock (states)
                states[L] = this;
            byte[] chunk = Encoding.UTF8.GetBytes(RUNTIME);
            if (lua.LoadBuffer(chunk, "=tolua") != LuaStatus.OK)
                throw new LuaException(ToLua.ToString(L, -1));
            lua.PushLightUserData(ERR);
            PushFunction(L, GcObject);
            PushFunction(L, EqObject);
            PushFunction(L, ToLua.op_ToString);
            PushFunction(L, GetField);
            PushFunction(L, TypeOf);
            PushFunction(L, GetMethod);
            PushFunction(L, Print);
            Call(8, 1);
            rtClass = RtRef("class");
            rtBase = RtRef("base");
            rtFunc = RtRef("func");
            rtVar = RtRef("var");
            objectMeta = RtRef("object");
            cacheRef = RtRef("cache");
            lua.Pop(1);
        }

        int RtRef(string name)
        {
            lua.PushString(name);
            lua.RawGet(-2);
            return lua.Ref(LuaRegistry.Index);
        }

        // Lets `require "a.b"` find lua/a/b.lua in the data path, then in StreamingAssets, as
        // SC_LuaDefine.getLuaPath does for the main script.
        public void Start()
        {
            this["package.path"] = UnityEngine.Application.persistentDataPath + "/lua/?.lua;" + UnityEngine.Application.streamingAssetsPath + "/lua/?.lua";
        }

        public void DoFile(string fileName)
        {
            // The name is opened as a file path exactly as given, and a missing file is a
            // LuaException; tolua's DoFile instead resolves the name through LuaFileUtils and its
            // search paths.
            if (!File.Exists(fileName))
                throw new LuaException("cannot open " + fileName);
            Run(File.ReadAllBytes(fileName), "@" + fileName);
        }

        /// <summary>
        /// Returns every value the chunk returns, each converted by ToLua.ToVarObject; tolua's
        /// DoString returns nothing, and only its generic DoString&lt;T&gt; returns a value.
        /// </summary>
        public object[] DoString(string chunk, string chunkName = "chunk")
        {
            return Run(Encoding.UTF8.GetBytes(chunk), chunkName);
        }

        object[] Run(byte[] chunk, string chunkName)
        {
            CheckAlive();
            int top = lua.GetTop();
            if (lua.LoadBuffer(chunk, chunkName) != LuaStatus.OK)
            {
                string msg = ToLua.ToString(L, -1);
                lua.SetTop(top);
                throw new LuaException(msg);
            }
            return PCall(top, null);
        }

        // Calls the function at top+1 with args, under pcall; returns its results.
        internal object[] PCall(int top, object[] args)
        {
            int n = args == null ? 0 : args.Length;
            lua.CheckStack(n + 1);
            for (int i = 0; i < n; i++)
                ToLua.Push(L, args[i]);
            if (lua.PCall(n, -1, 0) != LuaStatus.OK)
            {
                string msg = ToLua.ToString(L, -1) ?? "error object is not a string";
                lua.SetTop(top);
                throw new LuaException(msg);
            }
            int count = lua.GetTop() - top;
            object[] results = new object[count];
            for (int i = 0; i < count; i++)
                results[i] = ToLua.ToVarObject(L, top + 1 + i);
            lua.SetTop(top);
            return results;
        }

        void Call(int nargs, int nresults)
        {
            if (lua.PCall(nargs, nresults, 0) != LuaStatus.OK)
            {
                string msg = ToLua.ToString(L, -1);
                lua.Pop(1);
                throw new LuaException(msg);
            }
        }

        public int LuaGC(LuaGCOptions what = LuaGCOptions.LUA_GCCOLLECT, int data = 0)
        {
            CheckAlive();
            return lua.GarbageCollector((LuaGC)(int)what, data);
        }

        public object this[string fullName]
        {
            get
            {
                int top = lua.GetTop();
                object o = PushPath(fullName) ? ToLua.ToVarObject(L, -1) : null;
                lua.SetTop(top);
                return o;
            }
            set
            {
                CheckAlive();
                int top = lua.GetTop();
                int dot = fullName.LastIndexOf('.');
                if (dot < 0)
                    lua.PushGlobalTable();
                else if (!PushPath(fullName.Substring(0, dot)) || lua.Type(-1) != LuaType.Table)
                {
                    lua.SetTop(top);
                    throw new LuaException("no table " + fullName.Substring(0, dot));
                }
                LuaDLL.lua_pushstring(L, fullName.Substring(dot + 1));
                ToLua.Push(L, value);
                lua.RawSet(-3);
                lua.SetTop(top);
            }
        }

        public LuaFunction GetFunction(string fullName)
        {
            return this[fullName] as LuaFunction;
        }

        // Pushes the value at "a.b.c" (raw lookups from the globals); false and nil on a miss.
        bool PushPath(string fullName)
        {
            CheckAlive();
            lua.PushGlobalTable();
            foreach (string part in fullName.Split('.'))
            {
                if (lua.Type(-1) != LuaType.Table)
                {
                    lua.Pop(1);
                    lua.PushNil();
                    return false;
                }
                LuaDLL.lua_pushstring(L, part);
                lua.RawGet(-2);
                lua.Remove(-2);
            }
            return lua.Type(-1) != LuaType.Nil;
        }

        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            lua.Close();
            lock (states)
                states.Remove(L);
            lastL = IntPtr.Zero;
            objects.Clear();
            ids.Clear();
        }

        internal void CheckAlive()
        {
            if (disposed)
                throw new ObjectDisposedException("LuaState");
        }

        // ---- registration (the current module or class table sits on top of the stack) ----

        public void BeginModule(string name)
        {
            if (name == null)
            {
                lua.PushGlobalTable();
                return;
            }
            LuaDLL.lua_pushstring(L, name);
            lua.RawGet(-2);
            if (lua.Type(-1) != LuaType.Table)
            {
                lua.Pop(1);
                lua.NewTable();
                LuaDLL.lua_pushstring(L, name);
                lua.PushCopy(-2);
                lua.RawSet(-4);
            }
        }

        public void EndModule()
        {
            lua.Pop(1);
        }

        public void BeginClass(Type t, Type baseType, string name = null)
        {
            NewClass(name ?? t.Name);
            if (t == null)
                return;
            lua.PushCopy(-1);
            classRefs[t] = lua.Ref(LuaRegistry.Index);
            metaCache.Clear();
            if (baseType != null)
                declaredBase[t] = baseType;
            foreach (KeyValuePair<Type, Type> pair in declaredBase)
            {
                if (pair.Key == t && classRefs.ContainsKey(pair.Value))
                    SetBase(classRefs[t], classRefs[pair.Value]);
                else if (pair.Value == t)
                    SetBase(classRefs[pair.Key], classRefs[t]);
            }
        }

        void NewClass(string name)
        {
            lua.RawGetInteger(LuaRegistry.Index, rtClass);
            lua.PushCopy(-2);
            LuaDLL.lua_pushstring(L, name);
            Call(2, 1);
        }

        void SetBase(int cls, int baseCls)
        {
            lua.RawGetInteger(LuaRegistry.Index, rtBase);
            lua.RawGetInteger(LuaRegistry.Index, cls);
            lua.RawGetInteger(LuaRegistry.Index, baseCls);
            Call(2, 0);
        }

        public void EndClass()
        {
            lua.Pop(1);
        }

        public void BeginEnum(Type t)
        {
            BeginClass(t, null);
        }

        public void EndEnum()
        {
            EndClass();
        }

        public void BeginStaticLibs(string name)
        {
            BeginClass(null, null, name);
        }

        public void EndStaticLibs()
        {
            EndClass();
        }

        public void RegFunction(string name, LuaCSFunction func)
        {
            lua.RawGetInteger(LuaRegistry.Index, rtFunc);
            lua.PushCopy(-2);
            LuaDLL.lua_pushstring(L, name);
            PushFunction(L, func);
            Call(3, 0);
        }

        public void RegVar(string name, LuaCSFunction get, LuaCSFunction set)
        {
            lua.RawGetInteger(LuaRegistry.Index, rtVar);
            lua.PushCopy(-2);
            LuaDLL.lua_pushstring(L, name);
            PushFunction(L, get);
            PushFunction(L, set);
            Call(4, 0);
        }

        // ---- trampoline ----

        static void PushFunction(IntPtr L, LuaCSFunction func)
        {
            Lua lua = LuaDLL.S(L);
            if (func == null)
            {
                lua.PushNil();
                return;
            }
            int id;
            lock (funcs)
            {
                if (!funcIds.TryGetValue(func, out id))
                {
                    id = funcs.Count;
                    funcs.Add(func);
                    funcIds[func] = id;
                }
            }
            lua.PushInteger(id);
            lua.PushCClosure(trampoline, 1);
        }

        static int Trampoline(IntPtr L)
        {
            Lua lua = Lua.FromIntPtr(L);
            if (lua == null)
                return 0;
            int n;
            try
            {
                LuaCSFunction f;
                lock (funcs)
                    f = funcs[(int)lua.ToInteger(Lua.UpValueIndex(1))];
                n = f(L);
            }
            catch (Exception e)
            {
                n = LuaDLL.toluaL_exception(L, e);
            }
            if (n >= 0)
                return n;
            lua.PushLightUserData(ERR);
            lua.Insert(-2);
            return 2;
        }

        // ---- objects: a userdata holds (Magic, id); the id keys the object table ----

        internal static LuaState Get(IntPtr L)
        {
            if (L == lastL && last != null)
                return last;
            IntPtr main = Lua.FromIntPtr(L).MainThread.Handle;
            LuaState state;
            lock (states)
                states.TryGetValue(main, out state);
            if (state == null)
                throw new LuaException("no LuaState for this lua_State");
            if (L == main)
            {
                lastL = L;
                last = state;
            }
            return state;
        }

        internal void PushObject(IntPtr L, object o)
        {
            Lua s = LuaDLL.S(L);
            if (o == null)
            {
                s.PushNil();
                return;
            }
            bool byRef = !o.GetType().IsValueType;
            long id;
            if (byRef && ids.TryGetValue(o, out id))
            {
                s.RawGetInteger(LuaRegistry.Index, cacheRef);
                if (s.RawGetInteger(-1, id) == LuaType.UserData)
                {
                    s.Remove(-2);
                    return;
                }
                s.Pop(2);
            }
            id = ++nextId;
            objects[id] = o;
            IntPtr p = s.NewUserData(16);
            Marshal.WriteInt64(p, Magic);
            Marshal.WriteInt64(p, 8, id);
            s.RawGetInteger(LuaRegistry.Index, MetaFor(o.GetType()));
            s.SetMetaTable(-2);
            if (byRef)
            {
                ids[o] = id;
                s.RawGetInteger(LuaRegistry.Index, cacheRef);
                s.PushCopy(-2);
                s.RawSetInteger(-2, id);
                s.Pop(1);
            }
        }

        // The class table of t or of its nearest registered base, else the plain object metatable.
        int MetaFor(Type t)
        {
            int meta;
            if (metaCache.TryGetValue(t, out meta))
                return meta;
            meta = objectMeta;
            for (Type b = t; b != null; b = b.BaseType)
            {
                if (classRefs.TryGetValue(b, out meta))
                    break;
                meta = objectMeta;
            }
            metaCache[t] = meta;
            return meta;
        }

        static long IdAt(IntPtr L, int index)
        {
            Lua s = LuaDLL.S(L);
            if (s.Type(index) != LuaType.UserData || s.RawLen(index) != 16)
                return 0;
            IntPtr p = s.ToUserData(index);
            return Marshal.ReadInt64(p) == Magic ? Marshal.ReadInt64(p, 8) : 0;
        }

        internal object ToObject(IntPtr L, int index)
        {
            object o;
            long id = IdAt(L, index);
            return id != 0 && objects.TryGetValue(id, out o) ? o : null;
        }

        internal void SetBack(IntPtr L, int index, object o)
        {
            long id = IdAt(L, index);
            if (id != 0 && objects.ContainsKey(id))
                objects[id] = o;
        }

        static int GcObject(IntPtr L)
        {
            LuaState state = Get(L);
            long id = IdAt(L, 1);
            object o;
            if (id != 0 && state.objects.TryGetValue(id, out o))
            {
                state.objects.Remove(id);
                long known;
                if (!o.GetType().IsValueType && state.ids.TryGetValue(o, out known) && known == id)
                    state.ids.Remove(o);
            }
            return 0;
        }

        static int EqObject(IntPtr L)
        {
            object a = ToLua.ToObject(L, 1);
            LuaDLL.lua_pushboolean(L, a != null && a.Equals(ToLua.ToObject(L, 2)));
            return 1;
        }

        // Index of an object with no registered class: its public field or property, read-only.
        static int GetField(IntPtr L)
        {
            object o = ToLua.ToObject(L, 1);
            string name = ToLua.ToString(L, 2);
            if (o == null || name == null)
                return 0;
            Type t = o.GetType();
            FieldInfo f = t.GetField(name, BindingFlags.Public | BindingFlags.Instance);
            if (f != null)
            {
                ToLua.Push(L, f.GetValue(o));
                return 1;
            }
            PropertyInfo p = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            if (p != null && p.GetIndexParameters().Length == 0)
            {
                ToLua.Push(L, p.GetValue(o));
                return 1;
            }
            return 0;
        }

        // print goes to the engine's log, as in Unity.
        static int Print(IntPtr L)
        {
            UnityEngine.Debug.Log(ToLua.ToString(L, 1));
            return 0;
        }

        // ---- typeof('Full.Name') and tolua.getmethod(type, name, argTypes...) ----

        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

        internal static Type FindType(string name)
        {
            Type t;
            lock (typeCache)
            {
                if (typeCache.TryGetValue(name, out t))
                    return t;
            }
            t = Type.GetType(name);
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (t != null)
                    break;
                t = a.GetType(name);
            }
            if (t != null)
            {
                lock (typeCache)
                    typeCache[name] = t;
            }
            return t;
        }

        static int TypeOf(IntPtr L)
        {
            string name = ToLua.CheckString(L, 1);
            ToLua.Push(L, FindType(name));
            return 1;
        }

        static int GetMethod(IntPtr L)
        {
            LuaState state = Get(L);
            int count = LuaDLL.lua_gettop(L);
            Type t = (Type)ToLua.CheckObject(L, 1, typeof(Type));
            string name = ToLua.CheckString(L, 2);
            if (t == null)
                throw new LuaException("tolua.getmethod: type is nil");
            Type[] types = new Type[count - 2];
            for (int i = 3; i <= count; i++)
                types[i - 3] = (Type)ToLua.CheckObject(L, i, typeof(Type));
            BindingFlags flags = BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance;
            MethodInfo md = count > 2 ? t.GetMethod(name, flags, null, types, null) : t.GetMethod(name, flags);
            if (md == null)
                return 0;
            if (count == 2)
                types = Array.ConvertAll(md.GetParameters(), p => p.ParameterType);
            state.RegisterMethodClass();
            state.PushObject(L, state.methodCtor.Invoke(new object[] { md, t, types }));
            return 1;
        }

        // LuaMethod lives in the game's assembly (src/LuaInterface/LuaMethod.cs): found by name,
        // its class table (Call, Destroy) made on first use.
        void RegisterMethodClass()
        {
            if (methodType != null)
                return;
            Type t = FindType("LuaInterface.LuaMethod");
            if (t == null)
                throw new LuaException("LuaInterface.LuaMethod not found");
            methodCtor = t.GetConstructor(new Type[] { typeof(MethodInfo), typeof(Type), typeof(Type[]) });
            methodCall = t.GetMethod("Call", new Type[] { typeof(IntPtr) });
            methodDestroy = t.GetMethod("Destroy", Type.EmptyTypes);
            lua.NewTable();
            BeginClass(t, null);
            RegFunction("Call", CallMethod);
            RegFunction("Destroy", DestroyMethod);
            EndClass();
            lua.Pop(1);
            methodType = t;
        }

        static int CallMethod(IntPtr L)
        {
            LuaState state = Get(L);
            object m = ToLua.CheckObject(L, 1, state.methodType);
            return (int)state.methodCall.Invoke(m, BindingFlags.DoNotWrapExceptions, null, new object[] { L }, null);
        }

        static int DestroyMethod(IntPtr L)
        {
            LuaState state = Get(L);
            ToLua.CheckArgsCount(L, 1);
            object m = ToLua.CheckObject(L, 1, state.methodType);
            state.methodDestroy.Invoke(m, null);
            return 0;
        }

        // ---- registry references held by LuaTable / LuaFunction ----

        internal int Ref(IntPtr L, int index)
        {
            CheckAlive();
            int r;
            while (deadRefs.TryDequeue(out r))
                lua.Unref(LuaRegistry.Index, r);
            Lua s = LuaDLL.S(L);
            s.PushCopy(index);
            return s.Ref(LuaRegistry.Index);
        }

        internal void Unref(int reference, bool fromFinalizer)
        {
            if (disposed)
                return;
            if (fromFinalizer)
                deadRefs.Enqueue(reference);
            else
                lua.Unref(LuaRegistry.Index, reference);
        }
    }
}
