// Stand-in for tolua's runtime (LuaInterface) on KeraLua: LuaTable and LuaFunction, C# handles on
// Lua values held through registry references. Two handles on the same Lua value are Equal.
// A call into Lua runs under pcall: a Lua error comes back as a LuaException.
using System;
using System.Collections;
using System.Collections.Generic;
using KeraLua;

namespace LuaInterface
{
    public abstract class LuaBaseRef : IDisposable
    {
        protected LuaState state;
        protected int reference;
        readonly IntPtr pointer;

        internal LuaBaseRef(LuaState state, IntPtr L, int index)
        {
            this.state = state;
            pointer = LuaDLL.S(L).ToPointer(index);
            reference = state.Ref(L, index);
        }

        ~LuaBaseRef()
        {
            if (reference > 0)
                state.Unref(reference, true);
        }

        public void Dispose()
        {
            if (reference > 0)
                state.Unref(reference, false);
            reference = 0;
            GC.SuppressFinalize(this);
        }

        internal void Push(IntPtr L)
        {
            if (reference <= 0)
                throw new ObjectDisposedException(GetType().Name);
            LuaDLL.S(L).RawGetInteger(LuaRegistry.Index, reference);
        }

        // Pushes the value on the state's own stack; returns the top before it.
        protected int PushSelf()
        {
            state.CheckAlive();
            int top = state.lua.GetTop();
            Push(state.L);
            return top;
        }

        public override bool Equals(object o)
        {
            LuaBaseRef other = o as LuaBaseRef;
            return other != null && other.state == state && other.pointer == pointer;
        }

        public override int GetHashCode()
        {
            return pointer.GetHashCode();
        }
    }

    public class LuaFunction : LuaBaseRef
    {
        internal LuaFunction(LuaState state, IntPtr L, int index) : base(state, L, index)
        {
        }

        public object[] Call(params object[] args)
        {
            return state.PCall(PushSelf(), args);
        }
    }

    public class LuaTable : LuaBaseRef, IEnumerable<LuaTable.TablePair>
    {
        public struct TablePair
        {
            public object key;
            public object value;
        }

        public LuaTable(LuaState state) : base(state, state.L, NewTable(state))
        {
            state.lua.Pop(1);
        }

        internal LuaTable(LuaState state, IntPtr L, int index) : base(state, L, index)
        {
        }

        static int NewTable(LuaState state)
        {
            state.lua.NewTable();
            return -1;
        }

        public object this[string key]
        {
            get { return Get(key); }
            set { Set(key, value); }
        }

        public object this[int key]
        {
            get { return Get(key); }
            set { Set(key, value); }
        }

        object Get(object key)
        {
            int top = PushSelf();
            ToLua.Push(state.L, key);
            state.lua.RawGet(-2);
            object o = ToLua.ToVarObject(state.L, -1);
            state.lua.SetTop(top);
            return o;
        }

        void Set(object key, object value)
        {
            if (key == null)
                throw new ArgumentNullException("key");
            int top = PushSelf();
            ToLua.Push(state.L, key);
            ToLua.Push(state.L, value);
            state.lua.RawSet(-3);
            state.lua.SetTop(top);
        }

        public int Length
        {
            get
            {
                int top = PushSelf();
                int n = (int)state.lua.RawLen(-1);
                state.lua.SetTop(top);
                return n;
            }
        }

        // Pairs are read before the loop body runs, so the body may change the table.
        public IEnumerator<TablePair> GetEnumerator()
        {
            List<TablePair> pairs = new List<TablePair>();
            int top = PushSelf();
            state.lua.PushNil();
            while (state.lua.Next(-2))
            {
                TablePair pair;
                pair.key = ToLua.ToVarObject(state.L, -2);
                pair.value = ToLua.ToVarObject(state.L, -1);
                pairs.Add(pair);
                state.lua.Pop(1);
            }
            state.lua.SetTop(top);
            return pairs.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
