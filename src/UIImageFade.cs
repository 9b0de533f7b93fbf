using UnityEngine;
using System.Collections;

public class UIImageFade : MonoBehaviour {

    public UnityEngine.UI.Image image;
    public bool startInvisible;
    public float duration = 0.3f;
    // Use this for initialization
    void Start()
    {
        if (image == null)
        {
            image = gameObject.GetComponent<UnityEngine.UI.Image>();
        }

        if (startInvisible)
        {
            // Uses a near-instant tween to zero alpha so the image starts hidden but stays active.
            Hashtable _tweenShowArg = new Hashtable();
            _tweenShowArg.Add("delay", 0f);
            _tweenShowArg.Add("time", 0.01f);
            _tweenShowArg.Add("from", image.color.a);
            _tweenShowArg.Add("to", 0f);
            _tweenShowArg.Add("easetype", iTween.EaseType.easeInOutSine);
            _tweenShowArg.Add("onupdatetarget", gameObject);
            _tweenShowArg.Add("onupdate", "OnFade");
            iTween.ValueTo(gameObject, _tweenShowArg);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Show(float delay = 0f)
    {
        // Already visible objects are ignored, so Show cannot restart a fade. A startInvisible
        // image stays active at zero alpha, and Show fades it in.
        if (gameObject.activeSelf && (image == null || image.color.a > 0))
        {
            return;
        }
        gameObject.SetActive(true);

        Hashtable _tweenShowArg = new Hashtable();
        _tweenShowArg.Add("delay", delay);
        _tweenShowArg.Add("time", duration);
        _tweenShowArg.Add("from", 0f );
        _tweenShowArg.Add("to", 1f );
        _tweenShowArg.Add("easetype", iTween.EaseType.easeInOutSine);
        _tweenShowArg.Add("onupdatetarget", gameObject);
        _tweenShowArg.Add("onupdate", "OnFade");
        iTween.ValueTo(gameObject, _tweenShowArg);
    }

    /// <summary>
    /// Always fades from full alpha, whatever the current alpha is, then deactivates when done.
    /// </summary>
    public void Hide(float delay = 0f)
    {
        Hashtable _tweenShowArg = new Hashtable();
        _tweenShowArg.Add("delay", delay);
        _tweenShowArg.Add("time", duration);
        _tweenShowArg.Add("from", 1f );
        _tweenShowArg.Add("to", 0f );
        _tweenShowArg.Add("easetype", iTween.EaseType.easeInOutSine);
        _tweenShowArg.Add("onupdatetarget", gameObject);
        _tweenShowArg.Add("onupdate", "OnFade");
        _tweenShowArg.Add("oncomplete", "OnTweenCompleted");
        _tweenShowArg.Add("oncompletetarget", gameObject);
        iTween.ValueTo(gameObject, _tweenShowArg);
    }

    void OnTweenCompleted()
    {
        gameObject.SetActive(false);
    }

    void OnFade(float val)
    {
        if (image != null)
        {
            Color color = image.color;
            color.a = val;
            image.color = color;
        }
    }
}
