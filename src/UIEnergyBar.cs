/*
 * Draws one vehicle attribute as two sliders, scaled against the largest value of that attribute
 * across all vehicles. The grey slider shows the attribute's maximum upgrade and the green one its
 * value at the current level.
 */
using UnityEngine;

public class UIEnergyBar : MonoBehaviour {

    public UnityEngine.UI.Text txtCurVal;
    public UnityEngine.UI.Text txtDesc;
    public UnityEngine.UI.Slider graySlider;
    public UnityEngine.UI.Slider greenSlider;

    private float curVal;
	void Awake () {
		
	}

    public void Show(int curLevel, float initVal, float maxVal, int maxLevel, int whichVehicleAttr, bool isUPAttri = false) {
        float attributeMax = VehicleManager.instance.GetMaxAttributeFromALL(whichVehicleAttr);
        // Linear by level: with init 10, max 30 and maxLevel 4, level 2 gives 10 + 2*20/4 = 20.
        curVal = initVal + curLevel * (maxVal-initVal)/maxLevel;
        graySlider.value = maxVal/attributeMax;
        greenSlider.value = curVal / attributeMax;
        txtCurVal.text = string.Empty + Mathf.CeilToInt(curVal);
        txtDesc.text = string.Empty + Mathf.CeilToInt(maxVal);
        // An upgrade pulses the value up to 1.2 scale in green. PlayUPAttrEnd then restores the
        // scale and the default colour.
        if (isUPAttri){
            PlayUPAttr();
            txtCurVal.color = new Color(0,255f/255f,0);
        }else{
            txtCurVal.color = new Color(254 / 255f, 178 / 255f, 1 / 255f);
        }
    }

    void PlayUPAttr() {
            iTween.ScaleTo(txtCurVal.gameObject, iTween.Hash("scale", new Vector3(1.2f, 1.2f, 1.2f), "time", 0.3f, "oncomplete", "PlayUPAttrEnd", "oncompletetarget", gameObject));
    }

    void PlayUPAttrEnd() {
        txtCurVal.transform.localScale = new Vector3(1f, 1f, 1f);
        txtCurVal.color = new Color(254/255f,178/255f,1/255f);
    }


}
