/*
 * Builds file paths for Lua scripts and platform asset folders, all rooted at Util.GetDataPath().
 */
using UnityEngine;
using System;

public class SC_LuaDefine
{
    public static string mainLua = "game";

    public static string getLuaPath(string luafile, bool findBoth = false)
    { 
        // A name like "ui.main" becomes "lua/ui/main.lua". A name that already ends in ".lua" only
        // gets the "lua/" prefix.
        if (luafile.EndsWith(".lua"))
        {
            luafile = "lua/" + luafile;
        }
        else
        {
            luafile = luafile.Replace(".", "/");
            luafile = "lua/" + luafile + ".lua";
        }
        string luapath = Util.GetDataPath() + luafile;
        // The streaming-assets fallback is returned without checking that the file exists there.
        if (findBoth  && !System.IO.File.Exists(luapath))
        {
            luapath = Application.streamingAssetsPath +"/"+ luafile;
        }
        return luapath;
    }

    public static string getAssetPath
    {
        get { return Util.GetDataPath() + getAssetSubPath; }
    }

    public static string getAssetSubPath
    {
        // Ends with a slash, so file names can be appended directly.
        get { return "asset/" + API.GetTargetPlatform + "/"; }
    }

    public static string getLuaSubPath
    {
        get { return "lua/"; }
    }
}
