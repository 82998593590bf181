// Stands in for SLua's [DoNotToLua] attribute, which keeps members out of the Lua bindings; there
// is no binding generator here.
using System;

namespace SLua
{
    public class DoNotToLuaAttribute : Attribute
    {
    }
}
