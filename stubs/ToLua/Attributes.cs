// Part of the Lua runtime stand-in (tolua# replacement over KeraLua).
using System;

/// <summary>Marks a static method handed to native code as a callback of the given delegate type (needed by AOT builds; informative here).</summary>
[AttributeUsage(AttributeTargets.Method)]
public sealed class MonoPInvokeCallbackAttribute : Attribute
{
    public MonoPInvokeCallbackAttribute(Type type) { }
}

/// <summary>Marks a member the wrap generator must not expose to Lua.</summary>
[AttributeUsage(AttributeTargets.All)]
public sealed class DoNotToLuaAttribute : Attribute
{
}
