using System;
using System.Collections.Generic;
using org.ElvoMex.Core.Model;

namespace org.ElvoMex.Core
{
    /// <summary>
    /// A MonoBehaviourTool bound to the current game model: BindOnStart runs at Start, and what it
    /// binds with AutoBind is unbound when the object is destroyed.
    /// </summary>
    public class Binder : MonoBehaviourTool
    {
        private readonly List<(EventManager manager, string name, Delegate handler)> _bound = new List<(EventManager, string, Delegate)>();

        public Binder()
        {
            AddStart(BindOnStart);
            AddDestroy(UnbindAll);
        }

        public DynamicModel Model => Settings.Model;

        protected virtual void BindOnStart()
        {
        }

        protected void AutoBind(string name, Action action)
        {
            Model.EventManager.Bind(name, action);
            _bound.Add((Model.EventManager, name, action));
        }

        protected void AutoBind<T1, T2>(string name, Action<T1, T2> action)
        {
            Model.EventManager.Bind(name, action);
            _bound.Add((Model.EventManager, name, action));
        }

        private void UnbindAll()
        {
            foreach (var (manager, name, handler) in _bound)
                manager.UnBind(name, handler);
            _bound.Clear();
        }
    }
}
