/*
 * Keeps a pool of floating-text objects. Start fills it with five instances of the "FloatText"
 * resource, and ShowDamage fetches one, resets it under this object and starts its animation.
 * Despawn puts an object back when its animation ends.
 */
using UnityEngine;
using Phoenix;

public class UIFloatNumberManager : MonoBehaviour
{
    public const int POOL_ITEM_COUNT = 5;

    private GameObjectCache _pool;

    void Start()
    {
        _pool = new GameObjectCache("FloatNumberPool", true);
        for (int i = 0; i < POOL_ITEM_COUNT; i++)
        {
            GameObject o = Instantiate(Resources.Load<GameObject>("FloatText"));
            _pool.Add(o);
        }
    }

    public void ShowDamage(Vector3 startPos, string content)
    {
        GameObject o = _pool.Fetch();
        o.transform.SetParent(gameObject.transform);
        o.transform.localPosition = Vector3.zero;
        o.transform.localScale = Vector3.one;
        UIFloatNumber floatNumber = o.GetComponent<UIFloatNumber>();
        // Passes a delay of 0, so the rise begins at once.
        floatNumber.Show(startPos, 0, content);
    }

    public void Init()
    {

    }

    public void Update()
    {


    }

    public void Despawn(GameObject go)
    {
        _pool.Add(go);
    }


}
