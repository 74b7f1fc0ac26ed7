// Part of the Lua runtime stand-in (tolua# replacement over KeraLua).
using System;
using KeraLua;

namespace LuaInterface
{
    /// <summary>
    /// A C# handle on a Lua value (a registry reference). Dispose releases it; an undisposed handle is released on the
    /// main thread after the GC finalizes it. Equals(null) is true once disposed.
    /// </summary>
    public class LuaBaseRef
    {
        internal LuaState state;
        internal int reference;
        readonly int hash;

        internal LuaBaseRef(LuaState state, LuaPtr l, int index)
        {
            this.state = state;
            hash = l.ToPointer(index).GetHashCode();
            l.PushCopy(index);
            reference = l.Ref();
        }

        ~LuaBaseRef()
        {
            if (reference > 0 && state != null) state.releasedRefs.Enqueue(reference);
        }

        public virtual void Dispose()
        {
            if (reference > 0 && state != null)
            {
                state.lua.Unref(reference);
            }
            reference = 0;
            GC.SuppressFinalize(this);
        }

        /// <summary>Equals(null) answers whether the handle is disposed; two live handles are equal when they hold the same Lua value.</summary>
        public override bool Equals(object o)
        {
            if (o == null) return reference <= 0;
            if (ReferenceEquals(this, o)) return true;
            if (!(o is LuaBaseRef other) || other.state != state || reference <= 0 || other.reference <= 0) return false;
            LuaPtr l = state.lua;
            l.RawGetRegistry(reference);
            l.RawGetRegistry(other.reference);
            bool same = l.RawEqual(-1, -2);
            l.Pop(2);
            return same;
        }

        public override int GetHashCode() => hash;
    }

    /// <summary>A Lua function held from C#.</summary>
    public class LuaFunction : LuaBaseRef
    {
        internal LuaFunction(LuaState state, LuaPtr l, int index) : base(state, l, index) { }

        /// <summary>Calls the function; returns its results (numbers as double). A Lua error becomes a LuaScriptException.</summary>
        public object[] Call(params object[] args)
        {
            if (reference <= 0) throw new LuaException("attempt to call a disposed LuaFunction");
            LuaPtr l = state.lua;
            int top = state.BeginCall();
            int n = args == null ? 0 : args.Length;
            l.CheckStack(n + 2);
            l.RawGetRegistry(reference);
            for (int i = 0; i < n; i++) state.PushVar(l, args[i]);
            return state.PCall(top, n);
        }
    }

    /// <summary>A Lua table held from C#.</summary>
    public class LuaTable : LuaBaseRef
    {
        internal LuaTable(LuaState state, LuaPtr l, int index) : base(state, l, index) { }

        /// <summary>
        /// The value at key, where "A.b" walks table A then key b (metamethods apply); numbers come back as double,
        /// tables as LuaTable, functions as LuaFunction, nil as null.
        /// </summary>
        public object this[string key]
        {
            get
            {
                if (reference <= 0) throw new LuaException("attempt to index a disposed LuaTable");
                LuaPtr l = state.lua;
                int top = state.BeginHelperCall(state.getpathRef);
                l.RawGetRegistry(reference);
                LuaStatics.PushString(l, key);
                object[] r = state.PCall(top, 2);
                return r.Length > 0 ? r[0] : null;
            }
        }
    }
}
