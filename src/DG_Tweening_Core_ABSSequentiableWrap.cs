/// <summary>
/// Registers DOTween's ABSSequentiable type with Lua as a class exposing only a __tostring
/// metamethod.
/// </summary>
public class DG_Tweening_Core_ABSSequentiableWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(DG.Tweening.Core.ABSSequentiable), typeof(System.Object));
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
		L.EndClass();
	}
}
