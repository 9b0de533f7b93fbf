using UnityEngine;

namespace ClientCore
{
    public enum PREFAB_TYPE
    {
        EFFECT,
    }

    /// <summary>
    /// Spawns prefabs by name from their type's Resources folder (Resources/Effect/name for effects).
    /// </summary>
    public class PrefabPoolManager : TSingleton<PrefabPoolManager>
    {
        public GameObject SpawnObject(string name, PREFAB_TYPE type)
        {
            GameObject prefab = Resources.Load<GameObject>("Effect/" + name);
            return Object.Instantiate(prefab);
        }
    }
}
