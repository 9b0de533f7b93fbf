/*
 * Drives a step-by-step riding tutorial from Update. _step moves from 0 to 5 as the bike passes
 * distance and speed thresholds read from BikeControlEx. Each advance swaps title images, starts a
 * fading text message and reports a NewBie event through AdManager. Two timed fades run alongside:
 * PlayNiceJob, repeated by InvokeRepeating, fades the message and then reveals the next guide
 * based on _step, and the StartCountdownAndRun coroutine fades the current title and then shows
 * the next one. HiteModelCar puts the player back on track after a hit in steps 1 and 3, and
 * reaching step 5 clears the newbie flag and invokes onEnd.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using GameAnalyticsSDK;
using ClientCore;
using UnityEngine.EventSystems;


public class UINewBie : WWindow
{
    /// <summary>
    /// Callback run when the tutorial finishes, either at step 5 in Update or at the end of
    /// PlayAnimation; it is skipped when null.
    /// </summary>
    public Action onEnd;
    public AnimationTools animationTools;
    public GameObject rightGO;
    public GameObject leftGO;
    public GameObject rightRound;
    public GameObject leftRound;
    public GameObject blackMask;
    public Text nicejobGo;

    /// <summary>
    /// Tutorial stage: 0 waits for z &gt;= 40, 1 for z &gt;= 75, 2 for a speed of at least 50, 3
    /// and 4 for a speed of at most 30, and 5 is finished. Step 4 only marks that a hit happened
    /// during step 3; PlayNiceJob sets it back to 3.
    /// </summary>
    public int _step = 0;

    public Image imgTitleTilt;
    public Image imgTitleSUP;
    public Image imgTitleSD;

    public Image imgShouji;

    public Image imgRQuan;
    public Image imgLQuan;
    public Image imgRLine;
    public Image imgLLine;
    public Image imgRTxt;
    public Image imgLTxt;

    public Sprite[] imgSprites;

    /// <summary>
    /// Flips on every PlayColor call, so the hint images alternate between two sprites every 0.6
    /// seconds.
    /// </summary>
    bool haveColor;

    public static UINewBie instance
    {
        get
        {
            return TSingletonn<UINewBie>.Instance;
        }
    }

    private void Start()
    {
        GameStateManager.state = GameState.Running;
    }

    /// <summary>
    /// Handles a hit during the tutorial. In step 1 it sets speed 8, and in step 3 it sets speed
    /// 14. In both it puts the game back to Running and shows the retry message. Moving from 3 to 4
    /// keeps PlayNiceJob from repeating its step 3 reveal when that message ends.
    /// </summary>
    public void HiteModelCar()
    {
        if(_step == 1)
        {
            BikeControlEx.instance.moveSpeed = 8;
            GameStateManager.state = GameState.Running;
            ShowNiceJobWithStr("别灰心，再试一次！", 1, 0.1f);
        }
        else if(_step == 3)
        {
            _step = 4;
            BikeControlEx.instance.moveSpeed = 14;
            GameStateManager.state = GameState.Running;
            ShowNiceJobWithStr("别灰心，再试一次！", 1, 0.1f);
        }
    }

    public float waitTime = 1f;
    /// <summary>
    /// Timed guide sequence. With waitTime 1, the right ring and the Step3 trigger appear at 1 s,
    /// the right guide at 3 s, the left ring and Step4 at 4 s, and the left guide at 6 s. At 8 s
    /// the object hides, the newbie flag clears and onEnd runs.
    /// </summary>
    IEnumerator PlayAnimation()
    {
        yield return new WaitForSeconds(waitTime);
        rightRound.SetActive(true);
        animationTools.Trigger("Step3");

        yield return new WaitForSeconds(waitTime * 2);
        rightGO.SetActive(true);
        rightRound.SetActive(false);

        yield return new WaitForSeconds(waitTime);
        leftRound.SetActive(true);
        animationTools.Trigger("Step4");

        yield return new WaitForSeconds(waitTime * 2);
        leftGO.SetActive(true);
        leftRound.SetActive(false);

        yield return new WaitForSeconds(waitTime * 2);
        gameObject.SetActive(false);
        PlayerData.instance.newBie = false;
        if (onEnd != null)
            onEnd();
    }

    private void Update()
    {
        // Each branch checks one condition per frame and advances _step as soon as it holds, so
        // its actions run only once.
        if(_step == 0)
        {
            if(BikeControlEx.instance.transform.position.z >= 40)
            {
                imgTitleTilt.gameObject.SetActive(true);
                imgShouji.gameObject.SetActive(true);
                // Starts the blink that PlayColor runs until step 5 cancels it.
                InvokeRepeating("PlayColor", 0, 0.6f);
                _step = 1;
            }
        }
        else if(_step == 1)
        {
            if(BikeControlEx.instance.transform.position.z >= 75)
            {
                imgShouji.gameObject.SetActive(false);
                ShowNiceJobWithStr("干的漂亮!", 1, 0.1f);
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("Temp", "First");
                AdManager.instance.curAd.OnEvent("NewBie", dic);

                _step = 2;
                // The title coroutine reads _step when it ends, so _step must be set before
                // starting it; here it fades the tilt title and then shows imgTitleSUP.
                StartCoroutine(StartCountdownAndRun(imgTitleTilt, 0.1f, true));
                animationTools.Trigger("Step3");
            }
        }
        else if(_step == 2)
        {
            // Speed is rounded up first, so 49.1 already counts as 50.
            if (Mathf.CeilToInt(BikeControlEx.instance.speedKmh) >= 50)
            {
                ShowNiceJobWithStr("干的漂亮!", 1, 0.1f);

                _step = 3;
                StartCoroutine(StartCountdownAndRun(imgTitleSUP, 0.1f, true));

                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("Temp", "Second");
                AdManager.instance.curAd.OnEvent("NewBie", dic);
                animationTools.Trigger("Step4");
            }
        }
        else if(_step == 3 || _step == 4)
        {
            // Also rounded up, so 30.4 becomes 31 and does not pass yet.
            if (Mathf.CeilToInt(BikeControlEx.instance.speedKmh) <= 30)
            {
                LevelManager.instance.PlayCar();

                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("Temp", "Third");
                AdManager.instance.curAd.OnEvent("NewBie", dic);

                // Step 5 matches no branch in Update, PlayNiceJob or StartCountdownAndRun, so the
                // tutorial stops reacting after this and the SD title fades with no follow-up.
                _step = 5;
                CancelInvoke("PlayColor");
                StartCoroutine(StartCountdownAndRun(imgTitleSD, 0.1f, true));
                ShowNiceJobWithStr("干得漂亮！开启你的驾驶征程吧！", 3f, 0.2f);
                leftGO.SetActive(false);
                blackMask.SetActive(false);
                PlayerData.instance.newBie = false;
                PlayerData.instance.newBieBuyMotor = true;
                if (onEnd != null)
                    onEnd();
                OnDestroy();
            }
        }

        // Pressing Z sets the tutorial back to step 1 with the right guide visible and the tilt
        // title and imgShouji hidden, without touching the blink or the bike.
        if (Input.GetKeyDown(KeyCode.Z))
        {
            _step = 1;
            animationTools.Trigger("Step3");
            rightGO.SetActive(true);
            imgTitleTilt.gameObject.SetActive(false);
            imgShouji.gameObject.SetActive(false);
        }
    }

    public void PlayPressTip()
    {
        InvokeRepeating("PlayTxtPress", 1f, 0.1f);
    }

    /// <summary>
    /// Shows str at the current alpha and starts PlayNiceJob after delay seconds, then every
    /// repeatRate seconds.
    /// </summary>
    void ShowNiceJobWithStr(string str, float delay, float repeatRate)
    {
        nicejobGo.gameObject.SetActive(true);
        nicejobGo.text = str;
        InvokeRepeating("PlayNiceJob", delay, repeatRate);
    }

    /// <summary>
    /// Counts _fadeoutTime down from 10. The first nine calls lower alpha by 0.1 each, and the
    /// tenth hides the text, stops the repeat, and restores the counter and alpha for the next
    /// message. With delay 1 and rate 0.1, the text disappears about 1.9 s after it was shown.
    /// </summary>
    public void PlayNiceJob()
    {
        _fadeoutTime--;
        if(_fadeoutTime == 0)
        {
            nicejobGo.gameObject.SetActive(false);
            CancelInvoke("PlayNiceJob");
            _fadeoutTime = 10;
            Color newc = nicejobGo.color;
            newc.a = 1;
            nicejobGo.color = newc;

            // Reveals the guide for the step just entered: step 2 turns on tilt mode and the right
            // guide, and step 3 swaps to the left guide and shows the cars.
            if (_step == 2)
            {
                HUD.instance.tiltMode.SetActive(true);
                rightGO.SetActive(true);
            }
            else if(_step == 3)
            {
                rightGO.SetActive(false);
                leftGO.SetActive(true);
                LevelManager.instance.ShowCarsNewBieStep();
            }
            else if(_step == 4)
            {
                // Returns from the hit marker to normal step 3 without repeating the reveal.
                _step = 3;
            }
        }
        else
        {
            Color newc = nicejobGo.color;
            newc.a = Mathf.MoveTowards(newc.a, 0, 0.1f);
            nicejobGo.color = newc;
        }
    }

    int _fadeoutTime = 10;
    int _titleFadeoutTime = 20;

    /// <summary>
    /// Lowers imgTitle alpha by 0.05 per pass for 19 passes, and on the 20th hides it and shows the
    /// title for the current _step. The first pass runs at once, so with waitTime 0.1 the title is
    /// gone about 1.9 s later.
    /// </summary>
    IEnumerator StartCountdownAndRun(Image imgTitle, float waitTime, bool ignoreTimeScale)
    {
        while (true)
        {
            _titleFadeoutTime--;
            if (_titleFadeoutTime == 0)
            {
                // Reset so the next title fade starts from the full count.
                _titleFadeoutTime = 20;
                imgTitle.gameObject.SetActive(false);
                if(_step == 2)
                {
                    imgTitleSUP.gameObject.SetActive(true);
                }
                else if(_step == 3 || _step == 4)
                {
                    imgTitleSD.gameObject.SetActive(true);
                }
                yield break;
            }
            else
            {
                Color newc = imgTitle.color;
                newc.a = Mathf.MoveTowards(newc.a, 0f, 0.05f);
                imgTitle.color = newc;
            }

            // Run function after designated number of seconds
            if (ignoreTimeScale)
            {
                // Waiting on real time keeps the fade going when Time.timeScale is slowed or zero.
                float start = Time.realtimeSinceStartup;
                while (Time.realtimeSinceStartup < start + waitTime)
                {
                    yield return null;
                }
            }
            else
            {
                yield return new WaitForSeconds(waitTime);
            }
        }
    }

    /// <summary>
    /// Swaps the right-side hint sprites in step 2 and the left-side ones in step 3; in any other
    /// step only the flag flips.
    /// </summary>
    public void PlayColor()
    {
        if(_step == 2)
        {
            imgRQuan.sprite = haveColor ? imgSprites[5] : imgSprites[4];
            imgRLine.sprite = haveColor ? imgSprites[8] : imgSprites[7];
            imgRTxt.sprite = haveColor ? imgSprites[12] : imgSprites[11];
        }
        else if(_step == 3)
        {
            imgLQuan.sprite = haveColor ? imgSprites[6] : imgSprites[4];
            imgLLine.sprite = haveColor ? imgSprites[10] : imgSprites[9];
            imgLTxt.sprite = haveColor ? imgSprites[13] : imgSprites[14];
        }
        haveColor = !haveColor;
    }

    public void OnClickForward()
    {
       
    }

    public void OnClickBack()
    {
       
    }

    private void OnClose()
    {
        OnDestroy();
    }
}
