/*
 * Fades an Image's alpha toward targetAlpha while isActive and toward zero otherwise, changing it
 * by damping per second. The Image is disabled once it is fully transparent.
 */
using UnityEngine;

public class UIBackground : MonoBehaviour {
    public bool isActive;
    private UnityEngine.UI.Image _image;
    public float targetAlpha = 0.8f;
    public float damping = 1.8f;

	void Start () {
        _image = gameObject.GetComponent<UnityEngine.UI.Image>();
	}
	
	void Update () {
        Color color = _image.color;

        if (isActive)
        {
            GetComponent<UnityEngine.UI.Image>().enabled = true;
            color.a = Mathf.Min(targetAlpha, color.a + damping * Time.deltaTime);
        }
        else
        {
            color.a = Mathf.Max(0, color.a - damping * Time.deltaTime);
            // The exact zero test works because Mathf.Max clamps the alpha to 0.
            if (color.a == 0)
            {
                GetComponent<UnityEngine.UI.Image>().enabled = false;
            }
        }
        _image.color = color;
	}
}
