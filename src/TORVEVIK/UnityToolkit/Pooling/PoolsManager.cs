using System.Collections.Generic;
using UnityEngine;

namespace TORVEVIK.UnityToolkit.Pooling
{
    /// <summary>
    /// One pool per prefab: released objects are kept deactivated and handed out again before new
    /// ones are instantiated.
    /// </summary>
    public static class PoolsManager
    {
        private static Dictionary<GameObject, Stack<GameObject>> releasedByPrefab = new Dictionary<GameObject, Stack<GameObject>>();
        private static Dictionary<GameObject, GameObject> prefabByObject = new Dictionary<GameObject, GameObject>();

        public static GameObject GetObject(GameObject prefab)
        {
            Stack<GameObject> released;
            if (!releasedByPrefab.TryGetValue(prefab, out released))
            {
                released = new Stack<GameObject>();
                releasedByPrefab[prefab] = released;
            }

            GameObject obj = null;
            // A released object destroyed since then is skipped.
            while (obj == null && released.Count > 0)
            {
                obj = released.Pop();
            }
            if (obj == null)
            {
                obj = GameObject.Instantiate(prefab);
                prefabByObject[obj] = prefab;
            }

            obj.SetActive(true);
            foreach (var listener in obj.GetComponents<PooledObjectListener>())
            {
                listener.OnReset();
            }
            return obj;
        }

        /// <summary>
        /// An object that no pool handed out is destroyed.
        /// </summary>
        public static void ReleaseObject(GameObject obj)
        {
            GameObject prefab;
            if (!prefabByObject.TryGetValue(obj, out prefab))
            {
                GameObject.Destroy(obj);
                return;
            }

            foreach (var listener in obj.GetComponents<PooledObjectListener>())
            {
                listener.OnRelease();
            }
            obj.SetActive(false);
            releasedByPrefab[prefab].Push(obj);
        }
    }
}
