/*
 * Static settings read by the rest of the program and exposed to Lua. AppPrefix is computed once
 * when the class is initialized, so later changes to AppName do not change it.
 */
using UnityEngine;
using SLua;
[CustomLuaClass]
public class Configs {

    public static bool DebugMode = true;
    public static string mainLua = "game";  
    public static int TimerInterval = 1;
    public static int GameFrameRate = 45;
    public static string UserId = string.Empty;
    public static string AppName = "moneycome";
    public static string AppPrefix = AppName + "_";
    public static string ResDirectory = "game/";
    public static string WebUrl = string.Empty;
    public static string SocketAddress=string.Empty;
    public static int SocketPort = 0;
    public static TextAsset[] luaScripts;
}
