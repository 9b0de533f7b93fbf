/*
 * A settings window that edits values held in GameStateManager: the sound and music switches, and
 * the controller type chosen on a separate operation page. A text field takes test commands in a
 * test environment; otherwise its text is sent through AdManager as a redemption code. Start syncs
 * the toggles, labels and preview images to the stored state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Facebook.MiniJSON;
using ClientCore;

public class UISetting : WWindow
{
    public GameObject mainPage;
    public GameObject oprationPage;

    public Toggle touch;
    public Toggle gravity;

    public Sprite[] operationTypeSprites;
    public Sprite[] operationPreviewSprites;

    public Image operationIcon;
    public Image operationPreview;

    public Text txtSound;
    public Text txtMusic;
    public Text operationTxt;

    public InputField nameInput;

    // Use this for initialization
    void Start()
    {
        // controllerType is cast to int as the index, so both sprite arrays must follow the enum
        // order.
        operationIcon.sprite = operationTypeSprites[(int)GameStateManager.controllerType];
        txtSound.text = GameStateManager.enableSound ? "开" : "关";
        txtMusic.text = GameStateManager.enableMusic ? "开" : "关";
        // Selects and turns on the toggle matching the stored type. OnChangeTouchType then
        // refreshes the preview from touch.isOn and also plays the click sound.
        if (GameStateManager.controllerType == ControllerType.TouchType)
        {
            touch.Select();
            touch.isOn = true;
        }
        else
        {
            gravity.Select();
            gravity.isOn = true;
        }
        OnChangeTouchType(true);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnClickOK()
    {
        SoundManger.instance.PlayClickSound();
        if (AdManager.instance.curAd.IsTestEvn())
        {
            // Expects a command and a number separated by a single space; any text that does not
            // split into exactly two parts shows the format error window.
            string[] commandParts = nameInput.text.Split(' ');
            if (commandParts.Length == 2)
            {
                // A number part that is not numeric makes int.Parse throw here.
                int val = int.Parse(commandParts[1].Trim());

                if (commandParts[0].Equals("open"))
                {
                    // For example, "open 3" unlocks levels 2, 3 and 4 and sets the current level
                    // to 4.
                    for (int i = 1; i <= val; ++i)
                    {
                        PlayerData.instance.UnlockLevel(i + 1);
                    }
                    PlayerData.instance.curLevel = val + 1;
                }
                else if (commandParts[0].Equals("pay"))
                {
                    PlayerData.instance.diamond += val;
                }
                else if (commandParts[0].Equals("gold"))
                {
                    PlayerData.instance.gold += val;
                }
                else
                {
                    WPanelInterface useRedemptionCodeBack = ClientCore.TSingleton<ClientCore.UIManagerT>.Singleton.ShowWindow("UseRedemptionCodeBack", new UnityEngine.Object[0]);
                    useRedemptionCodeBack.GetGameObject().GetComponent<UseRedemptionCodeBack>().ShowWithMes("输入格式不正确!");
                }
            }
            else
            {
                WPanelInterface useRedemptionCodeBack = ClientCore.TSingleton<ClientCore.UIManagerT>.Singleton.ShowWindow("UseRedemptionCodeBack", new UnityEngine.Object[0]);
                useRedemptionCodeBack.GetGameObject().GetComponent<UseRedemptionCodeBack>().ShowWithMes("输入格式不正确!");
            }
        }
        else
        {
            AdManager.instance.curAd.UseRedemptionCode(nameInput.text);
        }
    }

    public void OnClickOperation()
    {
        SoundManger.instance.PlayClickSound();
        mainPage.SetActive(false);
        oprationPage.SetActive(true);
    }

    /// <summary>
    /// Ignores val and reads touch.isOn, so the result depends only on which toggle is on when the
    /// call runs.
    /// </summary>
    public void OnChangeTouchType(bool val)
    {
        SoundManger.instance.PlayClickSound();
        Debug.Log("touchtype:" + val);
        GameStateManager.controllerType = touch.isOn ? ControllerType.TouchType : ControllerType.TiltType;
        operationPreview.sprite = operationPreviewSprites[(int)GameStateManager.controllerType];
        operationTxt.text = GameStateManager.controllerType == ControllerType.TouchType ? Language.instance.GetText(56) : Language.instance.GetText(55);
    }

    public void OnSelect()
    {
        SoundManger.instance.PlayClickSound();
        // Commits the toggle choice, returns to the main page and shows the matching icon.
        GameStateManager.controllerType = touch.isOn ? ControllerType.TouchType : ControllerType.TiltType;
        mainPage.SetActive(true);
        oprationPage.SetActive(false);
        operationIcon.sprite = operationTypeSprites[(int)GameStateManager.controllerType];
    }

    public void OnToggleSound()
    {
        SoundManger.instance.PlayClickSound();
        GameStateManager.enableSound = !GameStateManager.enableSound;
        txtSound.text = GameStateManager.enableSound ? "开" : "关";
    }

    public void OnToggleMusic()
    {
        SoundManger.instance.PlayClickSound();
        GameStateManager.enableMusic = !GameStateManager.enableMusic;
        txtMusic.text = GameStateManager.enableMusic ? "开" : "关";
        // Turning music off stops both tracks; turning it on plays the garage music in the
        // StartGarage scene and the level music in any other scene.
        if (GameStateManager.enableMusic == false)
        {
            MusicManager.instance.StopMusic();
            MusicManager.instance.StopLevelMusic();
        }
        else
        {
            if (SceneManager.GetActiveScene().name == "StartGarage")
            {
                MusicManager.instance.PlayMusic();
            }
            else
            {
                MusicManager.instance.PlayLevelMusic();
            }
        }
    }

    public void OnExit()
    {
        SoundManger.instance.PlayClickSound();
        OnDestroy();
    }
}
