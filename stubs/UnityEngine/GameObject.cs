// Stand-in for the Unity engine (UnityEngine.GameObject, Component, Behaviour, MonoBehaviour):
// components get Awake and OnEnable when their object is active, Start and Update from the player
// loop, OnDestroy when destroyed; messages are found by name, as Unity does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        private readonly List<Component> _components = new List<Component>();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            Live.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        internal bool KeepOnLoad { get; set; }

        internal IReadOnlyList<Component> Components => _components;

        /// <summary>Activating an object awakes and enables its components.</summary>
        public void SetActive(bool value)
        {
            if (IsDestroyed || activeSelf == value)
                return;
            activeSelf = value;
            if (!value)
                return;
            foreach (var component in _components.ToArray())
            {
                if (!activeSelf || IsDestroyed)
                    return;
                component.Activate();
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>The component's Awake and OnEnable run at once on an active object, else at SetActive(true).</summary>
        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            _components.Add(component);
            if (activeSelf)
                component.Activate();
            return component;
        }

        /// <summary>An active live GameObject named name, or null.</summary>
        public static GameObject Find(string name)
        {
            return Live.FirstOrDefault(go => go.activeSelf && go.name == name);
        }

        /// <summary>Calls methodName on each component that has it: with value when it takes one parameter.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var component in _components.ToArray())
            {
                var method = Component.FindMessage(component.GetType(), methodName, 1) ?? Component.FindMessage(component.GetType(), methodName, 0);
                if (method != null)
                    Component.Call(component, method, method.GetParameters().Length == 1 ? new[] { value } : null);
            }
        }

        internal void RemoveComponent(Component component) => _components.Remove(component);

        internal override void DestroyNow()
        {
            if (IsDestroyed)
                return;
            foreach (var component in _components.ToArray())
                component.DestroyNow();
            IsDestroyed = true;
            Live.Remove(this);
        }
    }

    public class Component : Object
    {
        private static readonly Dictionary<(Type, string, int), MethodInfo> Messages = new Dictionary<(Type, string, int), MethodInfo>();

        public GameObject gameObject { get; internal set; }

        internal bool Awoken { get; private set; }

        internal bool Started { get; private set; }

        /// <summary>Awake the first time, then OnEnable.</summary>
        internal void Activate()
        {
            if (IsDestroyed)
                return;
            if (!Awoken)
            {
                Awoken = true;
                SendUnityMessage("Awake");
                if (IsDestroyed || !gameObject.activeSelf)
                    return;
            }

            SendUnityMessage("OnEnable");
        }

        internal void RunStart()
        {
            Started = true;
            SendUnityMessage("Start");
        }

        internal void SendUnityMessage(string message)
        {
            var method = FindMessage(GetType(), message, 0);
            if (method != null)
                Call(this, method, null);
        }

        internal override void DestroyNow()
        {
            if (IsDestroyed)
                return;
            if (Awoken)
                SendUnityMessage("OnDestroy");
            IsDestroyed = true;
            gameObject.RemoveComponent(this);
        }

        /// <summary>The instance method name with that many parameters, of any visibility, most derived first.</summary>
        internal static MethodInfo FindMessage(Type type, string name, int parameterCount)
        {
            lock (Messages)
            {
                if (Messages.TryGetValue((type, name, parameterCount), out var found))
                    return found;
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (var t = type; t != null && found == null; t = t.BaseType)
                    found = t.GetMethods(flags).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount);
                Messages[(type, name, parameterCount)] = found;
                return found;
            }
        }

        /// <summary>Calls a message; what it throws is logged and the caller goes on, as in Unity.</summary>
        internal static void Call(Component component, MethodInfo method, object[] args)
        {
            try
            {
                method.Invoke(component, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
    }
}
