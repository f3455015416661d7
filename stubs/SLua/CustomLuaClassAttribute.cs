// Stand-in for SLua's CustomLuaClassAttribute: the mark SLua's generator reads to export a class.
// Nothing reads it here; the tolua wraps (src/*Wrap.cs) are the bindings in use.
using System;

namespace SLua
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
    public class CustomLuaClassAttribute : Attribute
    {
    }
}
