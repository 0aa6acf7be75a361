using UnityEngine;

namespace TORVEVIK.UnityToolkit
{
    /// <summary>
    /// Base for a component that game code reaches through the static Instance, set when it wakes.
    /// </summary>
    public class UniqueInstance<T> : MonoBehaviour where T : UniqueInstance<T>
    {
        public static T Instance { get; private set; }

        private void Awake()
        {
            Instance = (T)this;
        }
    }
}
