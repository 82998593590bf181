// Stands in for XLua's [Hotfix] attribute, which marks classes for the Lua hot-fix injector; there
// is no injector here.
using System;

namespace XLua
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class HotfixAttribute : Attribute
    {
    }
}
