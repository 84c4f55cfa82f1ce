// Stand-in of UnityEngine.Events: UnityEvent with persistent listeners (wired by the scene stand-ins, as the
// inspector does, each with its call state) and runtime listeners.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public enum UnityEventCallState
    {
        Off = 0,
        EditorAndRuntime = 1,
        RuntimeOnly = 2
    }

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public object argument;
        public bool hasArgument;
        public UnityEventCallState callState = UnityEventCallState.RuntimeOnly;

        internal void Invoke()
        {
            if (target == null || callState == UnityEventCallState.Off)
            {
                return;
            }
            foreach (MethodInfo method in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
            {
                // Only the first public instance method with this name and parameter count is
                // called, and its parameter types are not checked, whereas Unity chooses the
                // method by the argument's type.
                if (method.Name == methodName && method.GetParameters().Length == (hasArgument ? 1 : 0))
                {
                    try
                    {
                        method.Invoke(target, hasArgument ? new[] { argument } : null);
                    }
                    catch (TargetInvocationException e)
                    {
                        System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    }
                    return;
                }
            }
            Debug.LogError("Missing method " + target.GetType().Name + "." + methodName);
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();

        public void AddPersistentListener(Object target, string methodName)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
        }

        public void AddPersistentListener(Object target, string methodName, object argument)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument, hasArgument = true });
        }

        public void SetPersistentListenerState(int index, UnityEventCallState state)
        {
            persistentCalls[index].callState = state;
        }

        protected void InvokePersistent()
        {
            foreach (PersistentCall call in persistentCalls.ToArray())
            {
                call.Invoke();
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] List<UnityAction> listeners;

        public void AddListener(UnityAction call)
        {
            (listeners ?? (listeners = new List<UnityAction>())).Add(call);
        }

        public void RemoveAllListeners()
        {
            listeners?.Clear();
        }

        public void Invoke()
        {
            InvokePersistent();
            foreach (UnityAction call in listeners?.ToArray() ?? new UnityAction[0])
            {
                call();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] List<UnityAction<T0>> listeners;

        public void AddListener(UnityAction<T0> call)
        {
            (listeners ?? (listeners = new List<UnityAction<T0>>())).Add(call);
        }

        public void Invoke(T0 arg0)
        {
            InvokePersistent();
            foreach (UnityAction<T0> call in listeners?.ToArray() ?? new UnityAction<T0>[0])
            {
                call(arg0);
            }
        }
    }
}
