// Stand-in for the Unity engine: events, with the listeners that a scene wires kept as data
// (a target's public method and a fixed argument, or the event's own value), so that Instantiate can point them at a copy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public abstract class UnityEventBase
    {
        class Call
        {
            public Object target;
            public string method;
            public object argument;
            public bool fixedArgument;
        }

        List<Call> calls = new List<Call>();

        public void AddPersistentListener(Object target, string methodName) =>
            calls.Add(new Call { target = target, method = methodName });

        public void AddPersistentListener(Object target, string methodName, object argument) =>
            calls.Add(new Call { target = target, method = methodName, argument = argument, fixedArgument = true });

        protected void InvokeCalls(object value, bool dynamic)
        {
            foreach (Call call in calls.ToList())
            {
                if (!call.target)
                    continue;
                int arity = call.fixedArgument || dynamic ? 1 : 0;
                // Picks the method by name and parameter count alone, preferring the count that
                // fits the call, and First throws if none has the name. Unity instead resolves a
                // persistent listener by its name together with the argument type that its call
                // mode records.
                MethodInfo method = call.target.GetType().GetMethods()
                    .Where(m => m.Name == call.method && m.GetParameters().Length <= 1)
                    .OrderBy(m => m.GetParameters().Length == arity ? 0 : 1).First();
                method.Invoke(call.target, method.GetParameters().Length == 0 ? null : new[] { call.fixedArgument ? call.argument : value });
            }
        }

        internal UnityEventBase Copy(Func<object, object> point)
        {
            UnityEventBase copy = (UnityEventBase)MemberwiseClone();
            copy.calls = calls.Select(c => new Call { target = (Object)point(c.target), method = c.method, argument = point(c.argument), fixedArgument = c.fixedArgument }).ToList();
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void Invoke() => InvokeCalls(null, false);
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<Action<T0>> listeners = new List<Action<T0>>();

        public void AddListener(Action<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            InvokeCalls(arg0, true);
            foreach (Action<T0> listener in listeners.ToList())
                listener(arg0);
        }
    }
}
