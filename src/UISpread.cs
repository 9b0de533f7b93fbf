/*
 * Scales the object up to full size with iTween after a delay, and can also tween an alpha value
 * from 0 to 1 or from 1 to 0 over the same time. Start runs it once with the inspector delay and
 * no fade.
 */
using UnityEngine;
using System.Collections;

public class UISpread : MonoBehaviour {

    public float delay = 0f;
    public float animationDuration = 3f;

	// Use this for initialization
	void Start () {
		Show(delay, true, AlphaTweenType.None);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void Show(float delay, bool goOutWhenFinished, AlphaTweenType att)
	{
		Hashtable ht = new Hashtable();
		ht.Add("scale", new Vector3(1.0f, 1.0f, 1.0f));
		ht.Add("delay", delay);
		ht.Add("time", animationDuration);
		ht.Add("easetype", iTween.EaseType.easeInSine);
		iTween.ScaleTo(gameObject, ht);

		if (att != AlphaTweenType.None)
		{
			Hashtable alphaCfgTable = new Hashtable();
			alphaCfgTable.Add("easetype", iTween.EaseType.easeInSine);
			alphaCfgTable.Add("from", att == AlphaTweenType.ToOne ? 0f : 1f);
			alphaCfgTable.Add("to", att == AlphaTweenType.ToOne ? 1f : 0f);
			alphaCfgTable.Add("delay", delay);
			alphaCfgTable.Add("time", animationDuration);
			alphaCfgTable.Add("onupdatetarget", gameObject);
			// Each step of the alpha tween calls OnFade on this object by name.
			alphaCfgTable.Add("onupdate", "OnFade");
			iTween.ValueTo(gameObject, alphaCfgTable);
		}
	}	
}
