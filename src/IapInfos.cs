/*
 * Runs the in-app purchase window. On Start it shows or hides the two free-reward buttons, looks
 * up the slot objects by name, measures slot spacing from the scene, fills ten product nodes, and
 * then lays out the promotion, double-coin, key and life slots. RefreshIapInfos, NoDoubleCoinIap
 * and NoPromotionIap hide slots, shrink the content width by one slot per hidden slot, and slide
 * the remaining slots by half the measured gap. Start must run first, because those three methods
 * read the fields it sets. While the window is open, FixedUpdate mirrors gold and diamonds into
 * two labels, and OnClose or OnSetActiveFalse restore the earlier control state and tear the
 * window down.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using UnityEngine.EventSystems;

public class IapInfos : WWindow
{
    /// <summary>
    /// Hides the base class member of the same name and returns the instance held by
    /// TSingletonn&lt;IapInfos&gt;.
    /// </summary>
    public new static IapInfos instance
    {
        get { return TSingletonn<IapInfos>.Instance; }
    }

    public Text txtGold;

    public Text txtDiamond;

    public GameObject FreeCoinsForStore;
    public GameObject FreeDollarsForStore;

    /// <summary>
    /// Set in Start by GameObject.Find, which returns only active objects, so a slot that starts
    /// inactive leaves its field null; this is why several branches null-check leftIap and
    /// rightIap.
    /// </summary>
    private GameObject leftIap;
    private GameObject rightIap;
    private GameObject midIap;

    private GameObject content;

    private GameObject keyIap;
    private GameObject lifeIap;

    private float slotGap;

    private float slotWidth;

    /// <summary>
    /// Each free button is shown only when HasVideo("free") is true and that button's own remaining
    /// count is above zero, so calling this again after a reward re-evaluates both buttons
    /// independently.
    /// </summary>
    public void CheckForButton()
	{
        if (LorroFenAdManager.Instance.HasVideo("free") && GameDataManager.IsHaveFreeRewardCountForStore() > 0)
        {
            FreeCoinsForStore.SetActive(true);
        }
        else
        {
            FreeCoinsForStore.SetActive(false);
        }

        if (LorroFenAdManager.Instance.HasVideo("free") && GameDataManager.IsHaveFreeDollarsCountForStore() > 0)
        {
            FreeDollarsForStore.SetActive(true);
        }
        else
        {
            FreeDollarsForStore.SetActive(false);
        }
    }

    void Start()
    {
        CheckForButton();

        leftIap = GameObject.Find("Left_Iap");
        rightIap = GameObject.Find("Right_Iap");
        midIap = GameObject.Find("MId_IapInfos");

        content = GameObject.Find("IapContent");
        keyIap = GameObject.Find("motorkey_Iap");
        lifeIap = GameObject.Find("motorlife_Iap");

        // Horizontal gap between the right slot and the life slot. Items shift by half of it per
        // removed slot, so one removal moves the rest by slotGap/2 each way.
        slotGap = rightIap.transform.position.x - lifeIap.transform.position.x;
        // Width of one slot. The content width drops by this amount for each slot that gets
        // hidden.
        slotWidth = lifeIap.GetComponent<RectTransform>().sizeDelta.x;

        // Passing true includes inactive children. The loop reads the first ten nodes, so fewer
        // than ten would throw IndexOutOfRangeException.
        IapNode[] nodes = midIap.GetComponentsInChildren<IapNode>(true);
        Debug.Log(nodes.Length);
        for (int i = 0; i < 10; i++)
        {
            IapNode node = nodes[i];
            // Reverses the IDs within each group of five. i=0 gives (0+1)*5-0=5, i=4 gives 5-4=1,
            // i=5 gives (1+1)*5-0=10 and i=9 gives 10-4=6, so nodes 0..4 get IDs 5..1 and nodes
            // 5..9 get IDs 10..6.
            node.Init(IapManager.instance.GetIapInfoFromID((i / 5 + 1) * 5 - i % 5));
        }

        // Runs after the lookups and measurements above, because its layout shifts use slotGap,
        // slotWidth and the found objects.
        RefreshIapInfos();
    }

    /// <summary>
    /// Picks one of four layouts, depending on whether a promotion exists and whether double coin
    /// was bought. Shifts are added to the current positions, so the result depends on the layout
    /// at call time, and a second call moves the slots again.
    /// </summary>
    public void RefreshIapInfos()
    {
        keyIap.GetComponent<IapNode>().Init(IapManager.instance.GetIapInfoFromID(IapManager.addKeyID));
        lifeIap.GetComponent<IapNode>().Init(IapManager.instance.GetIapInfoFromID(IapManager.addLifeId));

        IapInfo promotionIapInfo = IapManager.instance.GetPromotionIapInfo();
        if (promotionIapInfo != null)
        {
            leftIap.GetComponent<IapNode>().Init(promotionIapInfo);
            // Promotion kept and double-coin slot hidden, so one slot is removed: the content
            // shrinks by one width, mid, left and life move right by half a gap, and key moves
            // left by half a gap.
            if (PlayerData.instance.haveBuyDoubleCoin)
            {
                if (rightIap != null)
                {
                    rightIap.SetActive(false);
                }

                content.GetComponent<RectTransform>().sizeDelta = new Vector2(content.GetComponent<RectTransform>().sizeDelta.x - slotWidth
                    , content.GetComponent<RectTransform>().sizeDelta.y);

                midIap.transform.position = new Vector3(midIap.transform.position.x + slotGap / 2, midIap.transform.position.y, midIap.transform.position.z);
                leftIap.transform.position = new Vector3(leftIap.transform.position.x + slotGap / 2, leftIap.transform.position.y, leftIap.transform.position.z);
                lifeIap.transform.position = new Vector3(lifeIap.transform.position.x + slotGap / 2, lifeIap.transform.position.y, lifeIap.transform.position.z);
                keyIap.transform.position = new Vector3(keyIap.transform.position.x - slotGap / 2, keyIap.transform.position.y, keyIap.transform.position.z);
            }
            else
            {
                rightIap.GetComponent<IapNode>().Init(IapManager.instance.GetIapInfoFromID(IapManager.doubleCoinID));
            }
        }
        else
        {
            if (leftIap != null)
            {
                leftIap.SetActive(false);
            }

            if (PlayerData.instance.haveBuyDoubleCoin)
            {
                if (rightIap != null)
                {
                    rightIap.SetActive(false);
                }

                // Neither the left nor the right slot remains, so the width drops by two slot
                // widths. Only key moves, by a full gap instead of two halves.
                content.GetComponent<RectTransform>().sizeDelta = new Vector2(content.GetComponent<RectTransform>().sizeDelta.x - 2 * slotWidth
                    , content.GetComponent<RectTransform>().sizeDelta.y);

                keyIap.transform.position = new Vector3(keyIap.transform.position.x - slotGap, keyIap.transform.position.y, keyIap.transform.position.z);
            }
            else
            {
                // Only the left slot is gone, so every slot still shown moves left by half a gap
                // and the content loses one width.
                rightIap.GetComponent<IapNode>().Init(IapManager.instance.GetIapInfoFromID(IapManager.doubleCoinID));
                content.GetComponent<RectTransform>().sizeDelta = new Vector2(content.GetComponent<RectTransform>().sizeDelta.x - slotWidth
                    , content.GetComponent<RectTransform>().sizeDelta.y);

                midIap.transform.position = new Vector3(midIap.transform.position.x - slotGap / 2, midIap.transform.position.y, midIap.transform.position.z);
                rightIap.transform.position = new Vector3(rightIap.transform.position.x - slotGap / 2, rightIap.transform.position.y, rightIap.transform.position.z);
                keyIap.transform.position = new Vector3(keyIap.transform.position.x - slotGap / 2, keyIap.transform.position.y, keyIap.transform.position.z);
                lifeIap.transform.position = new Vector3(lifeIap.transform.position.x - slotGap / 2, lifeIap.transform.position.y, lifeIap.transform.position.z);
            }
        }
    }

    /// <summary>
    /// Handles the double-coin slot going away after Start. It hides that slot, shrinks the content
    /// by one slot, and applies the same half-gap shifts as the promoted, already-bought branch of
    /// RefreshIapInfos; the left-slot shift is dropped when leftIap is null.
    /// </summary>
    public void NoDoubleCoinIap()
    {
        content.GetComponent<RectTransform>().sizeDelta = new Vector2(content.GetComponent<RectTransform>().sizeDelta.x - slotWidth
            , content.GetComponent<RectTransform>().sizeDelta.y);
        rightIap.SetActive(false);
       
        // leftIap is null only if it was inactive when Start ran; the left slot is then already
        // gone, and the row ends as in the layout without both slots.
        if (leftIap != null)
        {
           
            midIap.transform.position = new Vector3(midIap.transform.position.x + slotGap / 2, midIap.transform.position.y, midIap.transform.position.z);
            leftIap.transform.position = new Vector3(leftIap.transform.position.x + slotGap / 2, leftIap.transform.position.y, leftIap.transform.position.z);
            keyIap.transform.position = new Vector3(keyIap.transform.position.x - slotGap / 2, keyIap.transform.position.y, keyIap.transform.position.z);
            lifeIap.transform.position = new Vector3(lifeIap.transform.position.x + slotGap / 2, lifeIap.transform.position.y, lifeIap.transform.position.z);
        }
        else
        {
            midIap.transform.position = new Vector3(midIap.transform.position.x + slotGap / 2, midIap.transform.position.y, midIap.transform.position.z);
            keyIap.transform.position = new Vector3(keyIap.transform.position.x - slotGap / 2, keyIap.transform.position.y, keyIap.transform.position.z);
            lifeIap.transform.position = new Vector3(lifeIap.transform.position.x + slotGap / 2, lifeIap.transform.position.y, lifeIap.transform.position.z);
        }
    }

    /// <summary>
    /// Asks again for a promotion. If another one exists it is loaded into the left slot with no
    /// layout change. Otherwise the left slot is hidden, the content loses one width, and the
    /// remaining slots shift left by half a gap, with rightIap skipped when null.
    /// </summary>
    public void NoPromotionIap()
    {
        IapInfo promotionIapInfo = IapManager.instance.GetPromotionIapInfo();
        if (promotionIapInfo != null)
        {
            leftIap.GetComponent<IapNode>().Init(promotionIapInfo);
        }
        else
        {
            leftIap.SetActive(false);

            content.GetComponent<RectTransform>().sizeDelta = new Vector2(content.GetComponent<RectTransform>().sizeDelta.x - slotWidth
                , content.GetComponent<RectTransform>().sizeDelta.y);

            midIap.transform.position = new Vector3(midIap.transform.position.x - slotGap / 2, midIap.transform.position.y, midIap.transform.position.z);
            if (rightIap != null)
            {
                rightIap.transform.position = new Vector3(rightIap.transform.position.x - slotGap / 2, rightIap.transform.position.y, rightIap.transform.position.z);
            }
            keyIap.transform.position = new Vector3(keyIap.transform.position.x - slotGap / 2, keyIap.transform.position.y, keyIap.transform.position.z);
            lifeIap.transform.position = new Vector3(lifeIap.transform.position.x - slotGap / 2, lifeIap.transform.position.y, lifeIap.transform.position.z);
        }
    }

    /// <summary>
    /// Rewrites both currency labels on every physics step, so balance changes appear without an
    /// explicit refresh call.
    /// </summary>
    void FixedUpdate()
    {
        txtGold.text = PlayerData.instance.gold + "";
        txtDiamond.text = PlayerData.instance.diamond + "";
    }

    /// <summary>
    /// Plays the click sound, then puts back the control state UIController saved before the window
    /// opened. OnSetActiveFalse does the same without the sound.
    /// </summary>
    public void OnClose()
    {
        SoundManger.instance.PlayClickSound();
        UIController.controlState = UIController.instance.lastContorlState;
        OnDestroy();
    }

    public void OnSetActiveFalse()
    {
        UIController.controlState = UIController.instance.lastContorlState;
        OnDestroy();
    }
}

/// <summary>
/// Plain data record for one purchasable product. IapManager lookups return it, and it is passed to
/// IapNode.Init to fill a slot.
/// </summary>
public class IapInfo
{
    public int id { get; set; }
    public int gold { get; set; }
    public int diamond { get; set; }
    public int price { get; set; }
    public int oldPrice { get; set; }
    public int hot { get; set; }
    public int value { get; set; }
    public int colorbar { get; set; }
    public int noads { get; set; }
    public int addpercent { get; set; }
    public int bikeid { get; set; }
    public string productname { get; set; }
    public string productdesc { get; set; }
}
