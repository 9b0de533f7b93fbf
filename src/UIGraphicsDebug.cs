using UnityEngine;

public class UIGraphicsDebug : MonoBehaviour {

    public GameObject mapNode;

    bool _disable;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnDisableMap()
    {
        // First call hides the map, because _disable starts false; each call after that toggles
        // it.
        mapNode.SetActive(_disable);

        _disable = !_disable;
    }
}
