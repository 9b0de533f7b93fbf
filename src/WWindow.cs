using ClientCore;
using UnityEngine;

/// <summary>
/// Base of every window UIManagerT opens by name.
/// </summary>
public class WWindow : MonoBehaviour, WPanelInterface
{
    public GameObject GetGameObject()
    {
        return gameObject;
    }

    /// <summary>
    /// Closes the window: the manager forgets it and it is destroyed. The engine calls it again when
    /// the object is destroyed, which changes nothing.
    /// </summary>
    public void OnDestroy()
    {
        TSingleton<UIManagerT>.Singleton.Forget(this);
        Destroy(gameObject);
    }
}
