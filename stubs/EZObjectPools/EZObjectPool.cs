// Stand-in for the EZObjectPools library: a pool hands out inactive copies of its template and takes them back when they are disabled.
using System.Collections.Generic;
using UnityEngine;

namespace EZObjectPools
{
    public class EZObjectPool : MonoBehaviour
    {
        public GameObject Template;
        public int PoolSize = 10;
        readonly List<GameObject> objects = new List<GameObject>();

        void Awake() { while (objects.Count < PoolSize) Add(); }

        GameObject Add()
        {
            var obj = Instantiate(Template, transform);
            obj.SetActive(false);
            foreach (var pooled in obj.GetComponents<PooledObject>()) pooled.ParentPool = this;
            objects.Add(obj);
            return obj;
        }

        // Activates a free object at the given place; the pool grows when all are in use.
        public bool TryGetNextObject(Vector3 pos, Quaternion rot, out GameObject obj)
        {
            obj = objects.Find(o => o != null && !o.activeSelf);
            if (obj == null) obj = Add();
            obj.transform.position = pos;
            obj.transform.rotation = rot;
            obj.SetActive(true);
            return true;
        }
    }

    public class PooledObject : MonoBehaviour
    {
        public EZObjectPool ParentPool;
    }
}
