// Stand-in for the engine: events with runtime listeners and persistent calls that the scene wires.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>
    /// A call the scene wires: the method named methodName on target, given argument when it is set,
    /// else the event's own arguments.
    /// </summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public object argument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        // Plain serialized fields, so a copied object's calls point at the copies.
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();

        /// <summary>For the host's scene wiring: adds a persistent call to methodName on target.</summary>
        public void AddPersistentCall(Object target, string methodName, object argument = null)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
        }

        protected void InvokePersistent(object[] args)
        {
            foreach (PersistentCall call in persistentCalls.ToArray())
            {
                // A destroyed or missing target is skipped.
                if (call.target == null || string.IsNullOrEmpty(call.methodName))
                    continue;
                object[] callArgs = call.argument != null ? new object[] { call.argument } : args;
                MethodInfo method = FindMethod(call.target.GetType(), call.methodName, callArgs);
                if (method == null)
                    throw new MissingMethodException(call.target.GetType().Name, call.methodName);
                method.Invoke(call.target, BindingFlags.DoNotWrapExceptions, null, callArgs, null);
            }
        }

        /// <summary>As the engine keeps the argument's type with the call, of overloads with as many
        /// parameters the one taking that type comes first (a string picks M(string), not M(int)).</summary>
        static MethodInfo FindMethod(Type type, string name, object[] args)
        {
            MethodInfo first = null;
            for (; type != null; type = type.BaseType)
                foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == args.Length)
                    {
                        if (args.Length == 0 || args[0] == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(args[0]))
                            return m;
                        first = first ?? m;
                    }
            return first;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        // Runtime listeners belong to this instance only and are not copied with it.
        [NonSerialized]
        List<UnityAction> listeners;

        public void AddListener(UnityAction call)
        {
            (listeners ?? (listeners = new List<UnityAction>())).Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            if (listeners != null)
                listeners.RemoveAll(l => l == call);
        }

        /// <summary>Removes the runtime listeners; the persistent calls stay.</summary>
        public void RemoveAllListeners()
        {
            listeners = null;
        }

        /// <summary>Calls the persistent calls, then the runtime listeners in the order they were added.</summary>
        public void Invoke()
        {
            InvokePersistent(new object[0]);
            if (listeners != null)
                foreach (UnityAction listener in listeners.ToArray())
                    listener();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void Invoke(T0 arg0) { InvokePersistent(new object[] { arg0 }); }
    }
}
