/*
 * Fades an Image's alpha with iTween value tweens lasting duration seconds, and OnFade applies
 * each step. Show activates the object before fading it in. Hide deactivates the object when its
 * fade-out finishes.
 */
using UnityEngine;
using System.Collections;

public class UIImageFade : MonoBehaviour {

    public UnityEngine.UI.Image image;
    public bool startInvisible;
    public float duration = 0.3f;
    // Use this for initialization
    void Start()
    {
        // If no Image is assigned, the one on this object is used.
        if (image == null)
        {
            image = gameObject.GetComponent<UnityEngine.UI.Image>();
        }

        if (startInvisible)
        {
            // startInvisible drops the alpha to zero almost instantly but leaves the object
            // active. That is the state Show fades in from.
            Hashtable tweenArgs = new Hashtable();
            tweenArgs.Add("delay", 0f);
            tweenArgs.Add("time", 0.01f);
            tweenArgs.Add("from", image.color.a);
            tweenArgs.Add("to", 0f);
            tweenArgs.Add("easetype", iTween.EaseType.easeInOutSine);
            tweenArgs.Add("onupdatetarget", gameObject);
            tweenArgs.Add("onupdate", "OnFade");
            iTween.ValueTo(gameObject, tweenArgs);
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

        Hashtable tweenArgs = new Hashtable();
        tweenArgs.Add("delay", delay);
        tweenArgs.Add("time", duration);
        // The fade-in always starts from 0, whatever the current alpha.
        tweenArgs.Add("from", 0f );
        tweenArgs.Add("to", 1f );
        tweenArgs.Add("easetype", iTween.EaseType.easeInOutSine);
        tweenArgs.Add("onupdatetarget", gameObject);
        tweenArgs.Add("onupdate", "OnFade");
        iTween.ValueTo(gameObject, tweenArgs);
    }

    public void Hide(float delay = 0f)
    {
        Hashtable tweenArgs = new Hashtable();
        tweenArgs.Add("delay", delay);
        tweenArgs.Add("time", duration);
        // Hide likewise starts from 1, so a half-visible image becomes opaque before it fades out.
        tweenArgs.Add("from", 1f );
        tweenArgs.Add("to", 0f );
        tweenArgs.Add("easetype", iTween.EaseType.easeInOutSine);
        tweenArgs.Add("onupdatetarget", gameObject);
        tweenArgs.Add("onupdate", "OnFade");
        tweenArgs.Add("oncomplete", "OnTweenCompleted");
        tweenArgs.Add("oncompletetarget", gameObject);
        iTween.ValueTo(gameObject, tweenArgs);
    }

    void OnTweenCompleted()
    {
        gameObject.SetActive(false);
    }

    void OnFade(float val)
    {
        // image can still be null when the object has no Image component.
        if (image != null)
        {
            Color color = image.color;
            color.a = val;
            image.color = color;
        }
    }
}
