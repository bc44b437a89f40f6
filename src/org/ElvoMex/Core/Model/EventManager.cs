/*
 * A name-keyed registry of delegates. Bind adds a handler to the list for a name, creating the
 * list on first use, and UnBind removes one matching delegate. Invoke copies the list under the
 * lock and calls each handler outside it: parameterless handlers directly, others through
 * DynamicInvoke with the given args.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace org.ElvoMex.Core.Model
{
    /// <summary>Named events: handlers bound by name, raised with Invoke.</summary>
    public class EventManager
    {
        /// <summary>
        /// Lists keep bind order and allow duplicates: a handler bound twice is called twice, and
        /// one UnBind removes only its first entry. Emptied lists stay in the dictionary.
        /// </summary>
        private readonly Dictionary<string, List<Delegate>> _handlers = new Dictionary<string, List<Delegate>>();

        public void Bind(string name, Action action) => Add(name, action);

        public void Bind<T1, T2>(string name, Action<T1, T2> action) => Add(name, action);

        public void UnBind(string name, Action action) => UnBind(name, (Delegate)action);

        public void UnBind<T1, T2>(string name, Action<T1, T2> action) => UnBind(name, (Delegate)action);

        public void UnBind(string name, Delegate handler)
        {
            lock (_handlers)
            {
                // Removal uses delegate equality, so the same method on the same target unbinds
                // it; an unknown name or handler is ignored.
                if (_handlers.TryGetValue(name, out var list))
                    list.Remove(handler);
            }
        }

        /// <summary>
        /// Calls every handler of name: a parameterless one ignores args, the others get them as
        /// their parameters. What a handler throws reaches the caller as it was thrown.
        /// </summary>
        public void Invoke(string name, params object[] args)
        {
            Delegate[] handlers;
            lock (_handlers)
            {
                if (!_handlers.TryGetValue(name, out var list))
                    return;
                // The copy lets a handler bind or unbind during Invoke without changing this pass,
                // and no handler runs while the lock is held.
                handlers = list.ToArray();
            }

            foreach (var handler in handlers)
            {
                // A parameterless Action ignores args: Invoke("x", 1, 2) calls it with none.
                if (handler is Action action)
                    action();
                else
                    InvokeWithArgs(handler, args);
            }
        }

        private static void InvokeWithArgs(Delegate handler, object[] args)
        {
            try
            {
                handler.DynamicInvoke(args);
            }
            catch (TargetInvocationException e)
            {
                // Rethrows the handler's own exception with its stack trace, not the
                // TargetInvocationException wrapper.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        private void Add(string name, Delegate handler)
        {
            lock (_handlers)
            {
                if (!_handlers.TryGetValue(name, out var list))
                    _handlers[name] = list = new List<Delegate>();
                list.Add(handler);
            }
        }
    }
}
