/*
 * Tweens a UI object's scale with iTween to scaleBig or scaleSmall, optionally fading a
 * CanvasGroup at the same time. While hidden, the object can be parked at a far-off local
 * position. The delayed OnScaleStart coroutine moves it back to its starting position as the tween
 * begins. When the tween ends, OnMovingCompleted can park it again and then calls the shaker.
 */
using UnityEngine;
using System.Collections;

public class UIScaler : MonoBehaviour
{
    public float animationDuration = 0.3f;

    public UIShaker shaker;

    /// <summary>
    /// Both fields are overwritten by every ScaleToBig or ScaleToSmall call, so a second call
    /// before the first tween completes changes what the first one's completion does.
    /// </summary>
    private float _delay;

    private bool _goOutWhenFinished;

    Vector3 _originPos;
    /// <summary>
    /// Off-screen parking spot far outside the canvas, used instead of deactivating the object.
    /// </summary>
    Vector3 _outPos = new Vector3(5000f, 5000f, 0);

    public float scaleBig = 3f;
    public float scaleSmall = 1f;

    public bool startBig;
    public bool startOutside;

    private Transform _trans;

    private CanvasGroup _canvasGroup;


    void Start()
    {
        _trans = transform;
        // Captured before startOutside can move the object, so it keeps the position the object
        // was placed at.
        _originPos = _trans.localPosition;

        if(startBig)
        {
            _trans.localScale = new Vector3(scaleBig, scaleBig, scaleBig);
        }

        if(startOutside)
        {
            _trans.localPosition = _outPos;
        }
        _canvasGroup = gameObject.GetComponent<CanvasGroup>();
    }

    void Update()
    {
        // Pressing T runs a shrink delayed by half a second, with no fade and no parking.
        if(Input.GetKeyDown(KeyCode.T))
        {
            ScaleToSmall(0.5f, false, AlphaTweenType.None);
        }
    }
    /// <summary>
    /// 显示
    /// </summary>
    public void ScaleToBig(float delay, bool goOutWhenFinished, AlphaTweenType att)
    {
        this._delay = delay;
        this._goOutWhenFinished = goOutWhenFinished;
        // Returns the object to _originPos after delay, in step with the start of the tween.
        StartCoroutine(OnScaleStart());

        //hashtable配置对象
        Hashtable cfgTable = new Hashtable();
        //动画值， 没有to和by的时候， 动画的值为当前值
        cfgTable.Add("scale", new Vector3(scaleBig, scaleBig, scaleBig));
        //延时
        cfgTable.Add("delay", delay);
        //移动时间
        cfgTable.Add("time", animationDuration);

        //动画效果
        cfgTable.Add("easetype", iTween.EaseType.easeOutCirc);
        //动画播放完回调函数
        cfgTable.Add("oncompletetarget", gameObject);
        // iTween calls this method by name on gameObject when the scale finishes.
        cfgTable.Add("oncomplete", "OnMovingCompleted");

        iTween.ScaleTo(gameObject, cfgTable);

        if (att != AlphaTweenType.None)
        {
            Hashtable alphaCfgTable = new Hashtable();
            alphaCfgTable.Add("easetype", iTween.EaseType.easeOutCirc);
            // ToOne fades from 0 to 1; any other value except None fades from 1 to 0.
            alphaCfgTable.Add("from", att == AlphaTweenType.ToOne ? 0f : 1f);
            alphaCfgTable.Add("to", att == AlphaTweenType.ToOne ? 1f : 0f);
            alphaCfgTable.Add("delay", delay);
            alphaCfgTable.Add("time", animationDuration);
            alphaCfgTable.Add("onupdatetarget", gameObject);
            alphaCfgTable.Add("onupdate", "OnFade");
            iTween.ValueTo(gameObject, alphaCfgTable);
        }
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    public void ScaleToSmall(float delay, bool goOutWhenFinished = false, AlphaTweenType att = AlphaTweenType.None)
    {
        this._delay = delay;
        this._goOutWhenFinished = goOutWhenFinished;
        StartCoroutine(OnScaleStart());

        //hashtable配置对象
        Hashtable cfgTable = new Hashtable();
        //动画值， 没有to和by的时候， 动画的值为当前值
        cfgTable.Add("scale", new Vector3(scaleSmall, scaleSmall, scaleSmall));
        //延时
        cfgTable.Add("delay", delay);
        //移动时间
        cfgTable.Add("time", animationDuration);

        //动画效果
        cfgTable.Add("easetype", iTween.EaseType.easeOutCirc);
        //动画播放完回调函数
        cfgTable.Add("oncompletetarget", gameObject);
        cfgTable.Add("oncomplete", "OnMovingCompleted");

        iTween.ScaleTo(gameObject, cfgTable);

        if (att != AlphaTweenType.None)
        {
            Hashtable alphaCfgTable = new Hashtable();
            alphaCfgTable.Add("easetype", iTween.EaseType.easeOutCirc);
            alphaCfgTable.Add("from", att == AlphaTweenType.ToOne ? 0f : 1f);
            alphaCfgTable.Add("to", att == AlphaTweenType.ToOne ? 1f : 0f);
            alphaCfgTable.Add("delay", delay);
            alphaCfgTable.Add("time", animationDuration);
            alphaCfgTable.Add("onupdatetarget", gameObject);
            alphaCfgTable.Add("onupdate", "OnFade");
            iTween.ValueTo(gameObject, alphaCfgTable);
        }
    }

    /// <summary>
    /// Runs at tween end: it parks the object off-screen if requested, then calls Shake on shaker,
    /// which must be assigned.
    /// </summary>
    private void OnMovingCompleted()
    {
        if(_goOutWhenFinished)
        {
            _trans.localPosition = _outPos;
        }
        shaker.Shake();
    }

    private void OnFade(float val)
    {
        // Without a CanvasGroup the fade values are ignored.
        if (_canvasGroup != null)
        {
            _canvasGroup.alpha = val;
        }
    }


    IEnumerator OnScaleStart()
    {
        yield return new WaitForSeconds(this._delay);
        _trans.localPosition = _originPos;
    }
}
