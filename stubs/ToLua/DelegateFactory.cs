// Part of the Lua runtime stand-in (tolua# replacement over KeraLua).
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using LuaInterface;

/// <summary>
/// Makes a C# delegate of any delegate type that calls a Lua function: the arguments go to Lua as ToLua.Push would
/// push them, and the first Lua result is converted to the delegate's return type. Built once per delegate type with
/// System.Linq.Expressions, so it needs no compile-time knowledge of the type.
/// </summary>
public static class DelegateFactory
{
    static readonly Dictionary<Type, Func<LuaFunction, Delegate>> makers = new Dictionary<Type, Func<LuaFunction, Delegate>>();
    static readonly MethodInfo invokeLua = typeof(DelegateFactory).GetMethod(nameof(InvokeLua), BindingFlags.NonPublic | BindingFlags.Static);

    /// <summary>A delegate of type t calling func (null when func is null).</summary>
    public static Delegate CreateDelegate(Type t, LuaFunction func)
    {
        if (func == null) return null;
        Func<LuaFunction, Delegate> make;
        lock (makers)
        {
            if (!makers.TryGetValue(t, out make))
            {
                make = BuildMaker(t);
                makers[t] = make;
            }
        }
        return make(func);
    }

    static Func<LuaFunction, Delegate> BuildMaker(Type t)
    {
        if (!typeof(Delegate).IsAssignableFrom(t) || t == typeof(Delegate) || t == typeof(MulticastDelegate))
            throw new ArgumentException(t + " is not a delegate type");
        MethodInfo invoke = t.GetMethod("Invoke");
        ParameterInfo[] pars = invoke.GetParameters();
        var ps = new ParameterExpression[pars.Length];
        var boxed = new Expression[pars.Length];
        for (int i = 0; i < pars.Length; i++)
        {
            if (pars[i].ParameterType.IsByRef) throw new NotSupportedException(t + ": ref/out parameters can't be passed to Lua");
            ps[i] = Expression.Parameter(pars[i].ParameterType, pars[i].Name);
            boxed[i] = Expression.Convert(ps[i], typeof(object));
        }
        ParameterExpression f = Expression.Parameter(typeof(LuaFunction), "func");
        Expression call = Expression.Call(invokeLua, f, Expression.NewArrayInit(typeof(object), boxed),
            Expression.Constant(invoke.ReturnType, typeof(Type)));
        Expression body = invoke.ReturnType == typeof(void) ? (Expression)call : Expression.Convert(call, invoke.ReturnType);
        LambdaExpression inner = Expression.Lambda(t, body, ps);
        return Expression.Lambda<Func<LuaFunction, Delegate>>(Expression.Convert(inner, typeof(Delegate)), f).Compile();
    }

    static object InvokeLua(LuaFunction func, object[] args, Type returnType)
    {
        object[] r = func.Call(args);
        if (returnType == typeof(void)) return null;
        return LuaStatics.ChangeType(r != null && r.Length > 0 ? r[0] : null, returnType);
    }
}
