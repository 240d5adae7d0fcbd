/*
 * Drives a dialog for shortening a request's remaining time with silver or gold coins. Awake fills
 * the fixed labels from text master keys. SetInfomation shows the slot's fees and the user's coin
 * counts, enables the silver button only when it can be paid, picks the icon frame by rarity and
 * loads the character icon asynchronously. Open and close requests are queued and applied by
 * Update once the Animator settles in CloseLoop or OpenLoop.
 */
using UnityEngine;
using UnityEngine.UI;



public class RequestTimeReductionDialogCtrl : BaseDialogCtrl
{
    [SerializeField] private ButtonCtrl         m_DialogCloseButton;
    [SerializeField] public Text                m_DialogCloseButtonText;
    [SerializeField] private ButtonCtrl         m_RunTimeRedctionBySilverButton;
    [SerializeField] public Text                m_SilverButtonText;
    [SerializeField] private GameObject         m_RunTimeRedctionBySilverButtonOff;
    [SerializeField] private Text               m_SilverButtonOffText;
    [SerializeField] private ButtonCtrl         m_RunTimeRedctionByGoldButton;
    [SerializeField] private Text               m_GoldButtonText;
    [SerializeField] private Text               m_TitleText;
    [SerializeField] private Text               m_DescriptionText;
    [SerializeField] private Text               m_ConformText;
    [SerializeField] private Text               m_UserSilverCoinCntText;
    [SerializeField] private Text               m_UserGoldCoinCntText;
    [SerializeField] private Image              m_CharaIconImage;
    [SerializeField] private Image              m_CharaIconFlameImage;
    [SerializeField] private Image              m_CharaIconLoadImage;

    /// <summary>
    /// Frame sprites by rarity: index 0 is used for rarity 30 and index 1 for rarity 40.
    /// </summary>
    [SerializeField] private Sprite[]           m_CharaIconFlameSprites = new Sprite[2];

    private Animator                            m_Animator;

    private bool                                m_OpenRq;
    private bool                                m_CloseRq;
    
    /// <summary>
    /// The buttons are exposed so callers can attach their own click handlers.
    /// </summary>
    public ButtonCtrl DialogCloseButton
    {
        get
        {
            return m_DialogCloseButton;
        }
    }
    public ButtonCtrl RunTimeRedctionBySilverButton
    {
        get
        {
            return m_RunTimeRedctionBySilverButton;
        }
    }
    public ButtonCtrl RunTimeRedctionByGoldButton
    {
        get
        {
            return m_RunTimeRedctionByGoldButton;
        }
    }

    /*--------------------------------------------------------------
     *  Private/Protected Method
    --------------------------------------------------------------*/
    //=================================================
    //
    //	Monobehaviour MessageList
    //
    //=================================================
    //--------------------------------------------------------------
    //  バッファの生成等初回のみ行います///////////////////
    //  １回のみ通ります                                 //
    //--------------------------------------------------------------
    protected override void Awake()
    {
        base.Awake();

        m_Animator = this.GetComponent<Animator>();

        // Labels are set once, and the enabled and disabled silver buttons share one key.
        m_TitleText.text = text_mast_Proxy.Get_string("REQUEST_TIME_REDUCTION_TITLE");
        m_ConformText.text = text_mast_Proxy.Get_string("REQUEST_TIME_REDUCTION_CONFORM");
        m_GoldButtonText.text = text_mast_Proxy.Get_string("REQUEST_TIME_REDUCTION_GOLD_BUTTON_TEXT");
        m_SilverButtonText.text = text_mast_Proxy.Get_string("REQUEST_TIME_REDUCTION_SILVER_BUTTON_TEXT");
        m_SilverButtonOffText.text = text_mast_Proxy.Get_string("REQUEST_TIME_REDUCTION_SILVER_BUTTON_TEXT");
        m_DialogCloseButtonText.text = text_mast_Proxy.Get_string("REQUEST_TIME_REDUCTION_CLOSE_BUTTON_TEXT");
    }

    public void SetInfomation(RequestSlotVO slotVo)
    {
        // The silver button shows only when a silver fee exists and the user has at least that
        // many coins. For example, a fee of 100 with 80 coins shows
        // m_RunTimeRedctionBySilverButtonOff instead.
        bool b = ((slotVo.return_fee_silver_coin != null) && (SVO.user_data.silver_coin >= (int)slotVo.return_fee_silver_coin));
        m_RunTimeRedctionBySilverButton.gameObject.SetActive(b);
        m_RunTimeRedctionBySilverButtonOff.gameObject.SetActive(!b);

        string silverCnt = slotVo.return_fee_silver_coin.ToString();
        string goldCnt = slotVo.return_fee_gold_coin.ToString();

        // Coin counts come from user data at the time of the call and do not refresh by
        // themselves.
        m_UserSilverCoinCntText.text = SVO.user_data.silver_coin.ToStringNumberDigit(6);
        m_UserGoldCoinCntText.text = SVO.user_data.gold_coin.ToStringNumberDigit(6);
        // The format string receives the silver fee as {0} and the gold fee as {1}.
        m_DescriptionText.text = string.Format(text_mast_Proxy.Get_string("REQUEST_TIME_REDUCTION_DESC"), silverCnt, goldCnt);

        chara_mast_VO chara_vo = chara_mast_Proxy.Get_chara_mast_VO_From_chara_id(slotVo.chara_id);
        // Any other rarity leaves the frame sprite from the previous call.
        if (chara_vo.rarity == 30) m_CharaIconFlameImage.sprite = m_CharaIconFlameSprites[0];
        if (chara_vo.rarity == 40) m_CharaIconFlameImage.sprite = m_CharaIconFlameSprites[1];
        
        // The icon stays hidden behind the loading image until LoadedCharaIconCallback swaps them
        // back.
        m_CharaIconImage.gameObject.SetActive(false);
        m_CharaIconLoadImage.gameObject.SetActive(true);
        ResourceUtil.LoadCharaIconSprite(slotVo.chara_id, LoadedCharaIconCallback, true);
    }

    public void LoadedCharaIconCallback(Sprite sprite)
    {
        m_CharaIconImage.sprite = sprite;

        m_CharaIconImage.gameObject.SetActive(true);
        m_CharaIconLoadImage.gameObject.SetActive(false);
    }

    void Update()
    {
        //リクエストによるオープン
        if (m_OpenRq && IsClose())
        {
            // The open trigger waits until the dialog rests in CloseLoop, so a request made
            // mid-animation is applied in a later frame.
            Open();
            m_OpenRq = false;
        }

        //リクエストによるクローズ
        if (m_CloseRq && IsOpen())
        {
            Close();
            m_CloseRq = false;
        }
    }

    //OPEN
    public void OpenRq()
    {
        //オープン完了前にクローズしないように対策
        m_OpenRq = true;
        // A new open request cancels a pending close.
        m_CloseRq = false;
    }
    public bool IsOpen()
    {
        // Counts as open only when settled in OpenLoop. During a transition both checks are false.
        if (m_Animator.IsInTransition(0)) return false;
        if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("OpenLoop")) return true;
        return false;
    }
    public void Open()
    {
        m_Animator.SetTrigger("Open");
    }
    //CLOSE
    public void CloseRq()
    {
        //クローズ完了前にオープンしないように対策
        m_OpenRq = false;
        // A new close request cancels a pending open.
        m_CloseRq = true;
    }
    public bool IsClose()
    {
        if (m_Animator.IsInTransition(0)) return false;
        if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("CloseLoop"))
        {
            return true;
        }
        return false;
    }
    public void Close()
    {
        m_Animator.SetTrigger("Close");
    }

}
