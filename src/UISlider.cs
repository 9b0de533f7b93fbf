/*
 * Builds a row of page dots by cloning the first image in imgPoints and highlights the dot at the
 * current index. Start takes the dot count from the vehicle list or from the last level's group
 * divided by 10, depending on type.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UISlider : MonoBehaviour {

	private enum PointType
	{
		Bike,
		Level
	}
	
	int _index;

	public int type;
	public Sprite[] pointSprites;
	public Image[] imgPoints;

	// Use this for initialization
	void Awake () {
	
	}

	void Start () {
		if(type == (int)PointType.Bike)
		{
			SetPoints(VehicleManager.instance._vehicleInfos.Count);
		}
		else if(type == (int)PointType.Level)
		{
			List<LevelInfo> levels = Utils.LoadXML<LevelInfo>("Cfg/CommonLevel");
			SetPoints(levels[levels.Count-1].group/10);
		}
	}
	
	// Update is called once per frame
	void Update () {
        
	}

	public void SetPoints(int count)
	{
		Image src = imgPoints[0];
		imgPoints = new Image[count];
		for(int i=0; i<count; i++)
		{
			Image point = Object.Instantiate(src);
			point.transform.parent = transform;
			// Dots are spaced 70 units apart around the template's position: with count 4 the
			// offsets are -140, -70, 0 and 70.
			point.rectTransform.anchoredPosition3D = new Vector3(src.rectTransform.anchoredPosition3D.x + (i-count/2)*70, src.rectTransform.anchoredPosition3D.y, 0);
			point.rectTransform.localScale = Vector3.one;
			point.gameObject.SetActive(true);
			imgPoints[i] = point;
		}
		SetIndex(_index);
	}

	public void SetIndex(int idx)
	{
		_index = idx;
		for(int i=0; i<imgPoints.Length; i++)
		{
			imgPoints[i].sprite = (i==idx) ? pointSprites[0] : pointSprites[1];
		}
	}
}
