using UnityEngine;
using LuaInterface;

/// <summary>
/// The start of the Lua side. Awake creates the main LuaState (API.env, which Lua.main names) and
/// binds every wrap; Start runs the main script, SC_LuaDefine.getLuaPath(Configs.mainLua, true).
/// isDone tells the host when the main script has run.
/// </summary>
public class LuaMain : MonoBehaviour
{
    public bool isDone;
    LuaState lua;

    void Awake()
    {
        lua = new LuaState();
        lua.Start();
        LuaBinder.Bind(lua);
        API.env = lua;
    }

    void Start()
    {
        lua.DoFile(SC_LuaDefine.getLuaPath(Configs.mainLua, true));
        isDone = true;
    }

    void OnDestroy()
    {
        if (API.env == lua)
            API.env = null;
        lua.Dispose();
    }
}
