using UnityEngine;

/// <summary>
/// Singleton of a scene object: Instance is the active object of type T in the loaded scenes.
/// </summary>
public class TSingletonn<T> where T : Object
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Object.FindObjectOfType<T>();
            }
            return _instance;
        }
    }
}
