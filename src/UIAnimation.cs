using UnityEngine;
using UnityEngine.UI;

public class UIAnimation : MonoBehaviour {

	public Image image;
	float _runTime;
	int _animationIndex = 0;

	public float[] offset = new float[4];
	public float playSpeed = 0.5f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		_runTime += Time.deltaTime;
		if(_runTime >= playSpeed)
		{
			// Cycles through four vertical texture offsets, one step every playSpeed seconds; this
			// changes the shared material of the image.
			image.material.SetTextureOffset("_MainTex", new Vector2(0, offset[_animationIndex%4]));
			_animationIndex++;
			_runTime = 0;
		}
	}
}
