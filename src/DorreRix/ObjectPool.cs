using System.Collections.Generic;
using UnityEngine;

namespace DorreRix
{
    /// <summary>
    /// Reuses clones: Spawn takes a recycled clone of the prefab when there is one, else makes one;
    /// Recycle hides a clone and keeps it for the next Spawn.
    /// </summary>
    public static class ObjectPool
    {
        private static readonly Dictionary<GameObject, Stack<GameObject>> pooled = new Dictionary<GameObject, Stack<GameObject>>();
        private static readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();

        public static GameObject Spawn(GameObject prefab, Transform parent)
        {
            Stack<GameObject> stack;
            GameObject obj = null;
            if (pooled.TryGetValue(prefab, out stack))
            {
                while (stack.Count > 0 && obj == null)
                {
                    obj = stack.Pop();
                }
            }
            if (obj == null)
            {
                obj = Object.Instantiate(prefab);
                prefabOf[obj] = prefab;
            }
            obj.transform.SetParent(parent);
            obj.SetActive(true);
            return obj;
        }

        public static void Recycle(GameObject obj)
        {
            GameObject prefab;
            if (!prefabOf.TryGetValue(obj, out prefab))
            {
                Object.Destroy(obj);
                return;
            }
            obj.SetActive(false);
            if (!pooled.ContainsKey(prefab))
            {
                pooled[prefab] = new Stack<GameObject>();
            }
            pooled[prefab].Push(obj);
        }
    }
}
