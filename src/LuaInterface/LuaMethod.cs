/*
 * Lets Lua call one reflected method: Call reads the target object and arguments from the Lua
 * stack, converts each to its parameter type, invokes the method, and pushes the return value
 * followed by the final values of ref and out arguments.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace LuaInterface
{
    public class LuaMethod
    {
        MethodInfo method;
        Type kclass;
        List<Type> list = new List<Type>();

        [NoToLuaAttribute]
        public LuaMethod(MethodInfo md, Type t, Type[] types)
        {
            method = md;
            kclass = t;

            if (types != null)
            {
                list.AddRange(types);
            }
        }

        /// <summary>
        /// Returns how many values it pushed. For an instance method with two parameters, pos
        /// becomes 2 after reading the object at index 2, the count check expects 4 values, and
        /// arguments are read from indices 3 and 4; a static method reads them from index 2 on.
        /// </summary>
        public int Call(IntPtr L)
        {
            object[] args = null;
            object obj = null;
            int pos = 1;

            if (!method.IsStatic)
            {
                pos++;
                obj = ToLua.CheckObject(L, 2, kclass);
            }

            ToLua.CheckArgsCount(L, list.Count + pos);

            if (list.Count > 0)
            {
                args = new object[list.Count];
                pos++;

                for (int i = 0; i < list.Count; i++)
                {
                    bool isbyref = list[i].IsByRef;
                    Type argtype = isbyref ? list[i].GetElementType() : list[i];
                    object objLua = ToLua.CheckVarObject(L, i + pos, argtype);
                    args[i] = TypeChecker.ChangeType(objLua, argtype);
                }
            }

            object o = method.Invoke(obj, args);

            int back = 0;

            if (method.ReturnType != typeof(void))
            {
                back++;
                ToLua.Push(L, o);
            }

            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].IsByRef)	//ref or out type
                {
                    back++;
                    ToLua.Push(L, args[i]);
                }
            }

            return back;
        }

        public void Destroy()
        {
            method = null;
            list.Clear();
        }
    }
}
