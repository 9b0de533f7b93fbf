using UnityEngine;
using System.Collections;

public class UITweener : MonoBehaviour
{

	public ScreenOrientation screenOrientation;
	public bool startOutside;
	public bool startDeactive;
	
	public Vector3 outPos = Vector3.zero;
	public Vector3 inPos = Vector3.zero;
	
	public float animationDuration = 0.3f;
	
	private Vector3 moveRightVec = new Vector3(1500.0f, 0, 0);
	private Vector3 moveUpVec = new Vector3(0, 3500.0f, 0);
	private Transform trans;
	private bool _deactivateLater = false;


	// Use this for initialization
	void Start () {
		trans = transform;
		// Any inPos set in the inspector is overwritten here, and outPos keeps its inspector value
		// only if the orientation matches none of the four cases.
		inPos = trans.localPosition;
		switch(screenOrientation)
		{
		case ScreenOrientation.Left:
			// With inPos (0, 0, 0), Left gives (-1500, 0, 0) and Top gives (0, 3500, 0).
			outPos = inPos - moveRightVec;
			break;
		case ScreenOrientation.Right:
			outPos = inPos + moveRightVec;
			break;
		case ScreenOrientation.Top:
			outPos = inPos + moveUpVec;
			break;
		case ScreenOrientation.Bottom:
			outPos = inPos - moveUpVec;
			break;
		}
		
		if (startOutside)
		{
			trans.localPosition = outPos;
		}

		if (startDeactive)
		{
			gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.O))
		{
			MoveOut(0, true);
		}
		if (Input.GetKeyDown(KeyCode.I))
		{
			MoveIn(0, true, true);
		}
	}
	
	/// <summary>
	/// Move container out of the screen
	/// </summary>
	public void MoveOut(float delay, bool deactivateLater = false)
	{
		// The flag is kept in a field because OnMovingCompleted reads it only when the tween ends.
		_deactivateLater = deactivateLater;
		
		Hashtable ht = new Hashtable();
		ht.Add("islocal", true);
		ht.Add("position", outPos);
		ht.Add("delay", delay);
		ht.Add("time", animationDuration);
		ht.Add("easetype", "easeInOutSine");
		ht.Add("oncompletetarget", gameObject);
		ht.Add("oncomplete", "OnMovingCompleted");
		iTween.MoveTo(gameObject, ht);
	}
	
	/// <summary>
	/// Move container into view
	/// </summary>
	/// <param name="delay">Delay</param>
	/// <param name="activateFirst">Activate game object before the animation starts</param>
	public void MoveIn(float delay, bool activateFirst = true, bool blockButtons = false)
	{
		if (activateFirst)
		{
			gameObject.SetActive(true);
		}
		
		Hashtable ht = new Hashtable();
		ht.Add("islocal", true);
		ht.Add("position", inPos);
		ht.Add("delay", delay);
		ht.Add("time", animationDuration);
		ht.Add("easetype", "easeInOutSine");
		iTween.MoveTo(gameObject, ht);
	}
	
	/// <summary>
	/// iTween calls this by name at the end of MoveOut's tween; MoveIn sets no completion callback.
	/// </summary>
	private void OnMovingCompleted()
	{
		if (_deactivateLater)
		{
			gameObject.SetActive(false);
		}
	}
}
