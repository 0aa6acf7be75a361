// Stand-in for the Unity engine's events, not the engine itself.
using System;

namespace UnityEngine.Events
{
    public class UnityEvent<T0>
    {
        private Action<T0> calls;

        public void AddListener(Action<T0> call)
        {
            calls += call;
        }

        public void Invoke(T0 arg0)
        {
            calls?.Invoke(arg0);
        }
    }
}
