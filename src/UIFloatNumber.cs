/*
 * A pooled floating text that rises 100 local units while fading out. When the move completes it
 * returns itself to UIFloatNumberManager.
 */
using UnityEngine;
using System.Collections;

public class UIFloatNumber : MonoBehaviour
{
    public UnityEngine.UI.Text txtContent;
    public RectTransform rectTrans;
    public float moveDelay;
    public float moveTime = 1;
    public iTween.EaseType moveEaseType;
    private float _delay;
    private Vector3 _originPos;
    private Vector3 moveUpVec = new Vector3(0, 100, 0);
    private Vector3 _outPos = Vector3.zero;
    private Transform _trans;

    void Awake()
    {
        _trans = transform;
    }

    void Start()
    {

    }

    public void Show(Vector3 startPos, float delay, string content)
    {
        // Alpha is reset to 1 because a reused object ends its previous show fully faded.
        Color color = txtContent.color;
        color.a = 1;
        txtContent.color = color;
        txtContent.text = content;
        rectTrans.anchoredPosition = startPos;
        // The rise is measured from the local position after anchoredPosition is applied, so it
        // starts where the text was placed.
        _originPos = _trans.localPosition;
        _outPos = _originPos + moveUpVec;

        Hashtable moveArgs = new Hashtable();
        moveArgs.Add("islocal", true);
        moveArgs.Add("position", _outPos);
        moveArgs.Add("delay", delay);
        moveArgs.Add("time", moveTime);
        moveArgs.Add("easetype", moveEaseType);
        moveArgs.Add("oncompletetarget", gameObject);
        moveArgs.Add("oncomplete", "OnMovingCompleted");
        iTween.MoveTo(gameObject, moveArgs);

        Hashtable alphaArgs = new Hashtable();
        alphaArgs.Add("easetype", iTween.EaseType.linear);
        alphaArgs.Add("from", 1f);
        alphaArgs.Add("to", 0f);
        alphaArgs.Add("delay", 0.3f);
        // The fade ignores the delay argument. It starts at 0.3 s and lasts moveTime minus 0.4, so
        // with moveTime 1 the text is invisible at 0.9 s, before the move ends.
        alphaArgs.Add("time", moveTime-0.4f); 
        alphaArgs.Add("onupdatetarget", gameObject);
        alphaArgs.Add("onupdate", "OnFade");
        iTween.ValueTo(gameObject, alphaArgs);
    }


    void OnMovingCompleted()
    {
        TSingletonn<UIFloatNumberManager>.Instance.Despawn(gameObject);
    }

    void OnFade(float val)
    {
        if (txtContent != null)
        {
            Color color = txtContent.color;
            color.a = val;
            txtContent.color = color;
        }
    }

}
