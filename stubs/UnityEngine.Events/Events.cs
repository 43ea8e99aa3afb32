// Stands in for UnityEngine.Events: UnityEvents with serialized (persistent) and runtime listeners.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>A listener set in the scene: Instantiate copies it with the target remapped into the clone.</summary>
    [Serializable]
    public class PersistentCall
    {
        public UnityEngine.Object target;
        public string methodName;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] private List<PersistentCall> _persistentCalls = new List<PersistentCall>();
        private List<Delegate> _runtimeCalls;

        private List<Delegate> RuntimeCalls => _runtimeCalls ??= new List<Delegate>();

        /// <summary>Stand-in only: what the scene's inspector would store.</summary>
        public void AddPersistentListener(UnityEngine.Object target, string methodName)
        {
            _persistentCalls ??= new List<PersistentCall>();
            _persistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
        }

        /// <summary>Stand-in only: true for a persistent or runtime listener calling that method on that target.</summary>
        public bool HasListener(UnityEngine.Object target, string methodName)
            => (_persistentCalls != null && _persistentCalls.Any(call => call.target == target && call.methodName == methodName))
               || RuntimeCalls.Any(call => ReferenceEquals(call.Target, target) && call.Method.Name == methodName);

        public void RemoveAllListeners() => RuntimeCalls.Clear();

        protected void AddCall(Delegate call) => RuntimeCalls.Add(call);

        /// <summary>Calls the persistent listeners and returns the runtime ones to call next, as the engine orders them.</summary>
        protected IEnumerable<Delegate> InvokePersistentCalls(object[] args)
        {
            Delegate[] runtimeCalls = RuntimeCalls.ToArray();
            foreach (PersistentCall call in _persistentCalls?.ToArray() ?? new PersistentCall[0])
            {
                if (call.target == null) continue;
                MethodInfo method = FindMethod(call.target.GetType(), call.methodName, args);
                try
                {
                    method.Invoke(call.target, method.GetParameters().Length == 0 ? null : args);
                }
                catch (TargetInvocationException exception)
                {
                    ExceptionDispatchInfo.Capture(exception.InnerException).Throw();
                }
            }
            return runtimeCalls;
        }

        /// <summary>A method taking the event's argument, else one taking none, any visibility, base classes included.</summary>
        private static MethodInfo FindMethod(Type type, string methodName, object[] args)
        {
            const BindingFlags FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            MethodInfo parameterless = null;
            for (Type current = type; current != null; current = current.BaseType)
            {
                foreach (MethodInfo method in current.GetMethods(FLAGS).Where(method => method.Name == methodName))
                {
                    ParameterInfo[] parameters = method.GetParameters();
                    if (args.Length == 1 && parameters.Length == 1 && (args[0] == null || parameters[0].ParameterType.IsInstanceOfType(args[0]))) return method;
                    if (parameters.Length == 0) parameterless ??= method;
                }
            }
            return parameterless ?? throw new MissingMethodException(type.Name, methodName);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call);

        public void Invoke()
        {
            foreach (UnityAction call in InvokePersistentCalls(new object[0])) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddCall(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in InvokePersistentCalls(new object[] { arg0 })) call(arg0);
        }
    }
}
