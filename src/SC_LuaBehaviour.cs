using UnityEngine;
using LuaInterface;
using I2.Loc;
using SLua;

/// <summary>
/// Runs a Lua file for this object. The file defines a global table named after it
/// ("com/util/LangImage.lua" defines LangImage), whose functions CallMethod calls.
/// </summary>
[CustomLuaClass]
public class SC_LuaBehaviour : MonoBehaviour
{
    protected string luaName;

    protected virtual void Awake()
    {
        LanguageManager.AddHandler(LangChange);
    }

    protected virtual void OnDestroy()
    {
        LanguageManager.RemoveHandler(LangChange);
    }

    protected virtual void LangChange()
    {
    }

    public void DoFile(string luafile)
    {
        luaName = System.IO.Path.GetFileNameWithoutExtension(luafile);
        Lua.main.DoFile(SC_LuaDefine.getLuaPath(luafile, true));
    }

    public object[] CallMethod(string func, params object[] args)
    {
        LuaFunction f = Lua.main.GetFunction(luaName + "." + func);
        if (f == null)
            return null;
        object[] r = f.Call(args);
        f.Dispose();
        return r;
    }
}
