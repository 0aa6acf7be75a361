using UnityEngine;

namespace TORVEVIK.UnityToolkit
{
    public static class ComponentsUtils
    {
        /// <summary>
        /// Leaves a set field alone, else fills it from the owner's GameObject, and logs an error
        /// when there is no such component.
        /// </summary>
        public static void GetRequiredComponent<T>(Component owner, ref T component) where T : Component
        {
            if (component != null)
            {
                return;
            }

            component = owner.GetComponent<T>();
            if (component == null)
            {
                Debug.LogError(string.Format("{0} requires a {1} component", owner.name, typeof(T).Name));
            }
        }
    }
}
