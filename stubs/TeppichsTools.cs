// Small working replacement for the maker's TeppichsTools library, which is not served: the pool and the editor log.
using System.Collections.Generic;
using UnityEngine;

namespace TeppichsTools.Creation.Pools
{
    public class PrefabObjectPool<T> where T : Component
    {
        private readonly List<T> objects = new();
        private readonly T prefab;
        private readonly Transform parent;

        public PrefabObjectPool(T prefab, Transform parent)
        {
            this.prefab = prefab;
            this.parent = parent;
        }

        public T Next()
        {
            var next = objects.Find(o => !o.gameObject.activeSelf);
            if (next == null)
            {
                next = Object.Instantiate(prefab, parent);
                objects.Add(next);
            }
            next.gameObject.SetActive(true);
            return next;
        }
    }
}

namespace TeppichsTools.Logging
{
    public static class EditorDebug
    {
        public static void Log(object message) => Debug.Log(message);
    }
}
