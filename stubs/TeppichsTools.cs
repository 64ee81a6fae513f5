// Small working replacement for the maker's TeppichsTools library: the pool and the editor log.
using System.Collections.Generic;
using UnityEngine;

namespace TeppichsTools.Creation.Pools
{
    public class PrefabObjectPool<T>(T prefab, Transform parent) where T : Component
    {
        private readonly List<T> objects = new();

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
