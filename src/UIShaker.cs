/*
 * Shakes the object in place: Shake sets a strength, and each frame Update jitters the position
 * around the spot captured in Start while that strength decays.
 */
using System;
using UnityEngine;

public class UIShaker : MonoBehaviour {

    private Transform _trans;

	public float shakeDecay = 5.0f;
	public float shakeIntensity = 2f;

    private Vector3 _originPosition;
    private float _shakeVal;

    public void Shake()
    {
        _shakeVal = shakeIntensity;
    }

	// Use this for initialization
	void Start () {
        _trans = transform;
        _originPosition = _trans.position;
    }
	
	// Update is called once per frame
	void Update () {
		if (_shakeVal > 0)
		{
			// With intensity 2 and decay 5 a shake lasts 0.4 seconds, and its last frame sets the
			// value to 0, so the position lands back on the origin.
			_shakeVal = Mathf.Max(0, _shakeVal - shakeDecay * Time.deltaTime);
			_trans.position = _originPosition + UnityEngine.Random.insideUnitSphere * _shakeVal;
		}
	}
}
