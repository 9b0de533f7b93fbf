using System.Collections.Generic;
using UnityEngine;

namespace ClientCore
{
    /// <summary>
    /// Opens windows by name: the view Resources/UI/name is instantiated once and kept under that
    /// name until the window closes itself (WWindow.OnDestroy) or the scene that holds it unloads.
    /// </summary>
    public class UIManagerT : TSingleton<UIManagerT>
    {
        private Dictionary<string, WPanelInterface> _windows = new Dictionary<string, WPanelInterface>();

        public WPanelInterface ShowWindow(string name, params Object[] args)
        {
            WPanelInterface window = GetWindow(name);
            if (window == null)
            {
                GameObject go = Object.Instantiate(Resources.Load<GameObject>("UI/" + name));
                go.name = name;
                window = go.GetComponent<WWindow>();
                _windows[name] = window;
            }
            window.GetGameObject().SetActive(true);
            return window;
        }

        /// <summary>
        /// Null when the window is not open (a window destroyed with its scene counts as closed).
        /// </summary>
        public WPanelInterface GetWindow(string name)
        {
            WPanelInterface window;
            if (_windows.TryGetValue(name, out window) && (Object)window != null)
            {
                return window;
            }
            _windows.Remove(name);
            return null;
        }

        public bool GetWindowActive(string name)
        {
            WPanelInterface window = GetWindow(name);
            return window != null && window.GetGameObject().activeInHierarchy;
        }

        public void DestroyWindow(string name)
        {
            WPanelInterface window = GetWindow(name);
            if (window != null)
            {
                _windows.Remove(name);
                Object.Destroy(window.GetGameObject());
            }
        }

        public void Forget(WPanelInterface window)
        {
            foreach (KeyValuePair<string, WPanelInterface> pair in _windows)
            {
                if (pair.Value == window)
                {
                    _windows.Remove(pair.Key);
                    return;
                }
            }
        }
    }
}
