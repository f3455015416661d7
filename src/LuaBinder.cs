/*
 * Registers the wrap classes in a LuaState. Nested BeginModule and EndModule calls put each wrap
 * under a Lua table path matching its C# namespace, with the namespace-less wraps at global scope.
 * It runs after LuaState.Start and before any script uses these names, as LuaMain.Awake does.
 */
using LuaInterface;

/// <summary>
/// Registers every wrap (the *Wrap.cs files) in a LuaState, each under its namespace path:
/// Configs, SC_API, EasyTouchUtil, GardeVio.EaseType, I2.Loc.LanguageManager,
/// UnityEngine.UI.ColorBlock, UnityEngine.EventSystems.PointerInputModule.MouseButtonEventData, ...
/// </summary>
public static class LuaBinder
{
    public static void Bind(LuaState L)
    {
        // BeginModule(null) opens the global scope, and the final EndModule closes it; every other
        // BeginModule needs its own EndModule, or later wraps land under the wrong table.
        L.BeginModule(null);
        ConfigsWrap.Register(L);
        SC_APIWrap.Register(L);
        EasyTouchUtilWrap.Register(L);
        L.BeginModule("GardeVio");
        GardeVio_EaseTypeWrap.Register(L);
        GardeVio_IEaseTypeWrap.Register(L);
        L.EndModule();
        L.BeginModule("I2");
        L.BeginModule("Loc");
        I2_Loc_LanguageManagerWrap.Register(L);
        L.EndModule();
        L.EndModule();
        L.BeginModule("UnityEngine");
        L.BeginModule("UI");
        UnityEngine_UI_ColorBlockWrap.Register(L);
        UnityEngine_UI_FontDataWrap.Register(L);
        UnityEngine_UI_CanvasUpdateRegistryWrap.Register(L);
        L.EndModule();
        L.BeginModule("EventSystems");
        L.BeginModule("PointerInputModule");
        UnityEngine_EventSystems_PointerInputModule_MouseButtonEventDataWrap.Register(L);
        L.EndModule();
        L.EndModule();
        L.EndModule();
        L.BeginModule("System");
        L.BeginModule("ComponentModel");
        System_ComponentModel_Win32ExceptionWrap.Register(L);
        L.EndModule();
        L.EndModule();
        L.BeginModule("DG");
        L.BeginModule("Tweening");
        L.BeginModule("Core");
        DG_Tweening_Core_ABSSequentiableWrap.Register(L);
        L.EndModule();
        L.EndModule();
        L.EndModule();
        L.EndModule();
    }
}
