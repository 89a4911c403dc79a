// Stand-in for MonoMod's runtime detours: not the project's own code. Real detours cannot be had here, so each method's hooks are kept, and the stand-in game's hookable methods call through them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace MonoMod.RuntimeDetour
{
    public class Hook
    {
        private readonly MethodBase from;
        private readonly Delegate to;

        public Hook(MethodBase from, Delegate to)
        {
            this.from = from;
            this.to = to;
        }

        public void Apply() => HookGen.HookEndpointManager.Add(from, to);
    }
}

namespace MonoMod.RuntimeDetour.HookGen
{
    public static class HookEndpointManager
    {
        private static readonly Dictionary<MethodBase, List<Delegate>> hooks = new Dictionary<MethodBase, List<Delegate>>();

        public static void Add(MethodBase method, Delegate hookDelegate)
        {
            if (!hooks.TryGetValue(method, out var list))
                hooks[method] = list = new List<Delegate>();
            list.Add(hookDelegate);
        }

        /// <summary>
        /// Gives what a call to method runs: each hook gets the next one as orig, the last orig is
        /// body, and the last hook applied is outermost. wrap turns a hook and its orig into one call.
        /// </summary>
        internal static T Chain<T>(MethodBase method, T body, Func<Delegate, T, T> wrap) where T : Delegate
        {
            var chain = body;
            if (hooks.TryGetValue(method, out var list))
                foreach (var hook in list)
                    chain = wrap(hook, chain);
            return chain;
        }
    }
}
