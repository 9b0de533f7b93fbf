// Stand-in for the Phoenix pooling library's GameObjectCache. Not the library's code.
using System.Collections.Generic;
using UnityEngine;

namespace Phoenix
{
    public class GameObjectCache
    {
        private readonly Stack<GameObject> _free = new Stack<GameObject>();
        private GameObject _template;

        public GameObjectCache(string name, bool b) { }

        // Deactivates and keeps the object; the first one added is also the template for Fetch.
        public void Add(GameObject go)
        {
            if (_template == null) _template = go;
            go.SetActive(false);
            if (!_free.Contains(go)) _free.Push(go);
        }

        public GameObject Fetch()
        {
            GameObject go = null;
            while (_free.Count > 0 && go == null) go = _free.Pop();
            if (go == null) go = (GameObject)Object.Instantiate(_template);
            go.SetActive(true);
            return go;
        }
    }
}
