/*
 * Drives the exchange confirmation dialog: the item being exchanged, how many times to exchange
 * it, and one ExchangerMaterialItem row per consumed material. Init wires the buttons once.
 * SetInformation then parses the exchanger's consume_item_info, initialises and positions the
 * rows, computes the count ceiling and refreshes the buttons. LoadIcons loads the row icons
 * afterwards, and Reset clears everything; Reset also runs when SetInformation gets null. Counter
 * presses go through OnDown to CountItemNumber, which keeps countNumber within the lower limit,
 * the remaining per-term stock and m_OverLimitCount, then shifts every row's need by the same
 * step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using JalbeBex;

public class Shop_ExchangeDialogCtrl : StandardDialogCtrl
{
    [SerializeField]
    private Text m_ItemNumber = null;
    [SerializeField]
    private Text m_TitleText = null;
    [SerializeField]
    private Text m_ExchangeMessageText = null;
    [SerializeField]
    private Shop_ExchangerItem m_ExchangerItem = null;
    [SerializeField]
    private ButtonCtrl m_ExchangeButtonOn = null;
    [SerializeField]
    private ButtonCtrl m_ExchangeButtonOff = null;
    [SerializeField]
    private ButtonCtrl m_CloseButton = null;
    [SerializeField]
    private ExchangerCounterButtonCtrl m_PlusButton = null;
    [SerializeField]
    private ExchangerCounterButtonCtrl m_PlusTenButton = null;
    [SerializeField]
    private ExchangerCounterButtonCtrl m_MinusButton = null;
    [SerializeField]
    private ExchangerCounterButtonCtrl m_MinusTenButton = null;

    [SerializeField]
    private ExchangerMaterialItem[] m_MaterialItems = null;
    [SerializeField]
    private RectTransform[] m_MaterialItemRectTransforms = null;
    [SerializeField]
    private Transform m_MaterialItemActiveRoot = null;
    [SerializeField]
    private Transform m_MaterialItemInactiveRoot = null;

    /// <summary>
    /// Ceiling for countNumber, worked out by GetOverLimitCountNumber from the rows' held and
    /// per-exchange amounts.
    /// </summary>
    private int m_OverLimitCount = 0;
    /// <summary>
    /// Number of exchanges selected. It returns to OutGameConst.exchangerSelectCountlowerLimit on
    /// every SetInformation and Reset.
    /// </summary>
    public int countNumber { get; private set; }
    private ExchangerVO m_ExchangerVo = null;
    private int m_MaterialCount = 0;
    private Action m_ExchangeAction = null;
    private Action m_CloseAction = null;

    private float m_WaitTime = 0.0f;

    /// <summary>
    /// Scratch arrays reused by every parse of consume_item_info.
    /// </summary>
    private string[] m_ConsumeItemArray = null;
    private string[] m_MaterialItemSplits = null;

    /// <summary>
    /// False until SetInformation receives a non-null exchanger; the counter handlers ignore
    /// presses while it is false.
    /// </summary>
    private bool m_IsSetItem = false;
    /// <summary>
    /// Item id for each active material row, in row order. Its count decides how many rows
    /// LoadIcons and Reset touch.
    /// </summary>
    private List<string> m_MaterialIcons = new List<string>();

    /// <summary>
    /// With up to this many materials, the message and buttons use the _1 heights below; with more,
    /// they use the _2 heights.
    /// </summary>
    private static readonly int LAYOUT_ADJUST_MATERIAL_COUNT = 3;
    private static readonly float CONFIRM_TEXT_POSITION_Y_1 = -75f;
    private static readonly float CONFIRM_TEXT_POSITION_Y_2 = -45f;
    private static readonly float BUTTON_POSITION_Y_1 = -265f;
    private static readonly float BUTTON_POSITION_Y_2 = -290f;

    private RectTransform m_ExchangeMessageRectTransform = null;
    private RectTransform m_ExchangeButtonOnRectTransform = null;
    private RectTransform m_ExchangeButtonOffRectTransform = null;
    private RectTransform m_CloseButtonRectTransform = null;
    /*----------------------------------------------------------------*/
    protected override void Awake()
    {
        base.Awake();

        // Cached once so that UpdateExchangeButtonAndText can move these elements on every
        // refresh.
        m_ExchangeMessageRectTransform = m_ExchangeMessageText.GetComponent<RectTransform>();
        m_ExchangeButtonOnRectTransform = m_ExchangeButtonOn.GetComponent<RectTransform>();
        m_ExchangeButtonOffRectTransform = m_ExchangeButtonOff.GetComponent<RectTransform>();
        m_CloseButtonRectTransform = m_CloseButton.GetComponent<RectTransform>();
        ScenarioTranslator.Me.TranslateGameObject(m_CloseButton.gameObject);
        ScenarioTranslator.Me.TranslateGameObject(m_ExchangeButtonOn.gameObject);
        ScenarioTranslator.Me.TranslateGameObject(m_ExchangeButtonOff.gameObject);
    }
    /*----------------------------------------------------------------*/
    public void Init( Action exchangeAction, Action closeAction )
    {
        m_TitleText.text = text_mast_Proxy.Get_string("EXCHANGE_DIALOG_TITLE");

        m_ExchangeAction = exchangeAction;
        m_CloseAction = closeAction;

        // ボタンにコールバックを登録
        m_ExchangeButtonOn.SetOnPointerClickCallback( OnClickExchangeButton );
        // The off button gets no click handler, so pressing it does nothing. It is shown in place
        // of the on button whenever exchanging is not allowed.
        m_ExchangeButtonOff.SetOnPointerClickCallback( null );
        // 切り替えで表示ボタンの制御がやりにくいので、Offの物はENableCounterを切っておく。
        m_ExchangeButtonOff.SetInteractiveExceptColor( false );

        m_CloseButton.SetOnPointerClickCallback( OnClickCloseButton );

        // All four counter buttons share OnDown and OnUp; the type passed with each press tells
        // them apart.
        m_PlusButton.SetOnPointerCallbacks(ExchangerCountType.Plus, OnDown, OnUp);
        m_PlusTenButton.SetOnPointerCallbacks(ExchangerCountType.PlusTen, OnDown, OnUp);
        m_MinusButton.SetOnPointerCallbacks(ExchangerCountType.Minus, OnDown, OnUp);
        m_MinusTenButton.SetOnPointerCallbacks(ExchangerCountType.MinusTen, OnDown, OnUp);
    }
    /*----------------------------------------------------------------*/
    public void SetInformation(ExchangerVO exchangerVo, Action<ItemVO> OnMaterialClickCallback)
    {
        // A null exchanger hides the item view and ends in Reset.
        m_ExchangerItem.gameObject.SetActive(exchangerVo != null);

        m_IsSetItem = exchangerVo != null;

        if (exchangerVo == null)
        {
            Reset();
            return;
        }

        countNumber = OutGameConst.exchangerSelectCountlowerLimit;

        m_ExchangerItem.SetInformation(exchangerVo, false, false);

        m_ExchangerVo = exchangerVo;

        if (m_ExchangerVo.goods_type == GOODS_TYPE.CHARA)
        {
			m_ItemNumber.text = string.Format(text_mast_Proxy.Get_string("EXCHANGE_DIALOG_COUNT_NUM_CHARA"), countNumber);
        }
        else
        {
            m_ItemNumber.text = string.Format(text_mast_Proxy.Get_string("EXCHANGE_DIALOG_COUNT_NUM"), countNumber);
        }

        // consume_item_info holds ';'-separated entries, each split on ':'. Field 1 is the
        // material item id and field 2 the amount one exchange consumes; field 0 is not read here,
        // and int.Parse throws if field 2 is not a number.
        m_ConsumeItemArray = exchangerVo.consume_item_info.Split(';');
        m_MaterialCount = m_ConsumeItemArray.Length;

        m_MaterialIcons.Clear();

        for (int i = 0; i < m_MaterialCount; i++)
        {
            m_MaterialItemSplits = m_ConsumeItemArray[i].Split(':');

            m_MaterialIcons.Add(m_MaterialItemSplits[1]);

            int num = int.Parse(m_MaterialItemSplits[2]);
            // Each row starts out needing exactly one exchange's worth.
            m_MaterialItems[i].Init(m_MaterialItemSplits[1], num, OnMaterialClickCallback);
        }

        // Moves the first m_MaterialCount containers to the active root and lays them out.
        SetPositionMaterialItem( m_MaterialCount );

        // Must come after the row Init calls, because it reads their held and needed amounts. Each
        // active row's ceiling then becomes this count times its per-exchange need.
        m_OverLimitCount = GetOverLimitCountNumber();
        for (int i = 0; i < m_MaterialItems.Length; i++)
        {
            if (i < m_MaterialCount)
            {
                m_MaterialItems[i].SetOverLimitNum( m_OverLimitCount );
            }
        }
        
        UpdateExchangeButtonAndText();
    }
    /*----------------------------------------------------------------*/
    public void LoadIcons()
    {
        // Run this after SetInformation, since it walks the ids collected there.
        for (int i = 0; i < m_MaterialIcons.Count; i++)
        {
            m_MaterialItems[i].LoadImage(m_MaterialIcons[i]);
        }
    }
    /*----------------------------------------------------------------*/
    public void Reset()
    {
        // Hides the icons of the rows in use before the id list that counts them is cleared below.
        for (int i = 0; i < m_MaterialIcons.Count; i++)
        {
            m_MaterialItems[i].UnLoadImage();
        }

        countNumber = OutGameConst.exchangerSelectCountlowerLimit;
        if (m_ExchangerVo != null && m_ExchangerVo.goods_type == GOODS_TYPE.CHARA)
        {
			m_ItemNumber.text	= string.Format(text_mast_Proxy.Get_string("CHARA_TITLE_COUNT"), countNumber);
        }
        else
        {
            m_ItemNumber.text = string.Format(text_mast_Proxy.Get_string("EXCHANGE_DIALOG_COUNT_NUM"), countNumber);
        }
        m_MaterialIcons.Clear();

        m_ExchangerItem.Reset();

        // 素材アイテム格納コンテナの全てを非表示側に移動させる。
        for (int i = 0; i < m_MaterialItemRectTransforms.Length; i++)
        {
                // Every container moves to the inactive root, whatever the previous material count
                // was.
                m_MaterialItemRectTransforms[i].SetParent( m_MaterialItemInactiveRoot, false );
        }

        // 足りていない状態
        m_ExchangeButtonOn.gameObject.SetActive( false );
        m_ExchangeButtonOff.gameObject.SetActive( true );
        m_ExchangeMessageText.text = text_mast_Proxy.Get_string("EXCHANGE_DIALOG_MESSAGE_WARNING");
    }
    /*----------------------------------------------------------------*/
    public override void OpenRq(Action a_CalleBackAfterOpening = null)
    {
        base.OpenRq(a_CalleBackAfterOpening);

        // After the base open, the top back-key callback is popped and m_CloseAction is pushed, so
        // the back key closes the dialog the same way the close button does.
        SA.m_AndroidBackKeyCtrl.PopBackKeyCallback();
        SA.m_AndroidBackKeyCtrl.PushBackKeyCallback(m_CloseAction);
    }
    /*----------------------------------------------------------------*/
    private void SetDisplayCountButton()
    {
        // With exactly one exchange left in this term, only a count of 1 is possible, so every
        // counter button is disabled; for example, stock 5 with 4 used.
        if((m_ExchangerVo.stock_num_per_term - m_ExchangerVo.term_times) == 1)
        {
            m_PlusButton.EnableButtonActive(false);
            m_PlusTenButton.EnableButtonActive(false);
            m_MinusButton.EnableButtonActive(false);
            m_MinusTenButton.EnableButtonActive(false);

            return;
        }

        m_PlusButton.EnableButtonActive(true);
        m_PlusTenButton.EnableButtonActive(true);
        m_MinusButton.EnableButtonActive(true);
        m_MinusTenButton.EnableButtonActive(true);

        // Minus is pointless at the minimum count of 1.
        if (countNumber == 1)
        {
            m_MinusButton.EnableButtonActive(false);
            m_MinusTenButton.EnableButtonActive(false);
        }

        // Plus stays off while any row lacks what the current count needs.
        if( ! IsOverlimitMaterialItem() )
        {
            m_PlusButton.EnableButtonActive( false );
            m_PlusTenButton.EnableButtonActive( false );
        }

        // 交換数の制限無し
        if (m_ExchangerVo.stock_num_per_term == 0 && m_ExchangerVo.term_times == 0)
        {
            // Both values being zero means there is no per-term limit, so the stock checks below
            // are skipped.
            return;
        }

        // 交換限界
        if ((m_ExchangerVo.stock_num_per_term - m_ExchangerVo.term_times) == countNumber)
        {
            // Plus turns off once the count equals the remaining stock; with stock 5 and 3 used,
            // that happens at count 2.
            m_PlusButton.EnableButtonActive(false);
            m_PlusTenButton.EnableButtonActive(false);
        }

        // 交換限界
        if (m_ExchangerVo.stock_num_per_term == m_ExchangerVo.term_times)
        {
            // Once the stock is used up, plus is off regardless of the count.
            m_PlusButton.EnableButtonActive(false);
            m_PlusTenButton.EnableButtonActive(false);
        }
    }
    /*----------------------------------------------------------------*/
    // 個数を変える処理を行う。
    private void CountItemNumber( ExchangerCountType type, int num )
    {
        // Increases take their own path, which also applies the stock limit.
        if( type == ExchangerCountType.Plus || type == ExchangerCountType.PlusTen )
        {
            CountNumberPlus(type, num);
            return;
        }

        // Decreases at a count of 1 or less are dropped here.
        if( ! IsOverOrLowerNum(type) )
        {
            return;
        }

        // Only minus types reach this line, so this subtracts num.
        countNumber += (( type == ExchangerCountType.Plus || type == ExchangerCountType.PlusTen) ? num : num * -1 );

        
        // A ten-step can overshoot. Example: count 4 with MinusTen becomes -6 and is raised to the
        // lower limit.
        if (countNumber < OutGameConst.exchangerSelectCountlowerLimit)
        {
            countNumber = OutGameConst.exchangerSelectCountlowerLimit;
        }

        // The full num is passed on even when the count was clamped, and each row's own floor
        // absorbs the excess; a need of 12 (count 4 at 3 each) minus 30 stops at 3.
        SetItemCountDisplay(type, num);
    }
    /*----------------------------------------------------------------*/
    private void CountNumberPlus(ExchangerCountType type, int num)
    {
        // Kept so the real step can be worked out when the stock limit clamps the count.
        int currentCount = countNumber;
        countNumber += ((type == ExchangerCountType.Plus || type == ExchangerCountType.PlusTen) ? num : num * -1);
        // A stock of 0 means unlimited; otherwise the count may not pass the stock left this term.
        if (m_ExchangerVo.stock_num_per_term != 0 && countNumber > (m_ExchangerVo.stock_num_per_term - m_ExchangerVo.term_times))
        {
            countNumber = (m_ExchangerVo.stock_num_per_term - m_ExchangerVo.term_times);

            // A fully used stock would give 0, so the count is held at 1 instead.
            if (countNumber == 0)
            {
                countNumber = 1;
            }

            // The material ceiling still applies on top of the stock limit.
            if(countNumber > m_OverLimitCount)
            {
                countNumber = m_OverLimitCount;
            }

            // Passes the change actually made, so the rows move by that many exchanges rather than
            // by num. Example: stock 5 with 3 used and count 1; PlusTen gives 11, which is cut to
            // 2, so the rows move by 1.
            SetItemCountDisplay( type, countNumber - currentCount );

            return;
        }

        // Both this branch and the stock branch keep the count from landing on 0.
        if (countNumber == 0)
        {
            countNumber = 1;
        }

        // Example: ceiling 3 and count 1; PlusTen gives 11, which is cut to 3. The rows still
        // receive +10 exchanges but clamp at their own ceiling of 3 exchanges' worth.
        if( countNumber > m_OverLimitCount )
        {
            if( countNumber == m_OverLimitCount )
            {
                return;
            }
            countNumber = m_OverLimitCount;
        }

        SetItemCountDisplay(type, num);
    }
    /*----------------------------------------------------------------*/
    private void SetItemCountDisplay( ExchangerCountType type, int num )
    {
        // Character goods use their own count text key.
        if (m_ExchangerVo.goods_type == GOODS_TYPE.CHARA)
        {
			m_ItemNumber.text = string.Format(text_mast_Proxy.Get_string("CHARA_TITLE_COUNT"), countNumber);
        }
        else
        {
            m_ItemNumber.text = string.Format(text_mast_Proxy.Get_string("EXCHANGE_DIALOG_COUNT_NUM"), countNumber);
        }

        UpdateExchangeMaterialNum(type, num);

        UpdateExchangeButtonAndText();
    }
    /*----------------------------------------------------------------*/
    private int GetOverLimitCountNumber()
    {
        // Tries multiples 1, 2 and so on below exchangerMaxChangeCount, and stops at the first one
        // that some active row cannot strictly exceed. For a positive need, the result is that
        // row's held amount divided by its need, rounded down, plus one. Example: need 3 and held
        // 7 pass 7 > 3 and 7 > 6, then fail 7 > 9 with 7 ≠ 9, giving 3; held 6 fails at 2 with 6
        // == 6, also giving 3.
        for (int i = 1; i < OutGameConst.exchangerMaxChangeCount; i++)
        {
            for( int j = 0; j < m_MaterialItems.Length; j++ )
            {
                if (j >= m_MaterialCount)
                {
                    continue;
                }

                if (!m_MaterialItems[j].IsFullMaterialOverLimit(i))
                {
                    if (m_MaterialItems[j].IsSameFullMaterial(i))
                    {
                        return ( i + 1 );
                    }
                    return i;
                }
            }
        }
        // No row fell short within the range, so the maximum change count becomes the ceiling.
        return OutGameConst.exchangerMaxChangeCount;
    }
    /*----------------------------------------------------------------*/
    // 素材が使用している物がnecessaryNumよりposessionNumが下回ったときにfalseを返す。
    private bool IsOverlimitMaterialItem()
    {
        // True only when every active row holds at least its current need; rows past
        // m_MaterialCount are skipped.
        for (int i = 0; i < m_MaterialItems.Length; i++)
        {
            if( i < m_MaterialCount && m_MaterialItems[i].IsFullMaterial() == false )
            { 
                return false;
            }
        }
        return true;
    }
    /*----------------------------------------------------------------*/
    // 個数を変更するボタンが押されたときに上限に達しているかを判定してそれぞれの処理を呼ぶ
    private bool IsOverOrLowerNum(ExchangerCountType type)
    {
        if( type == ExchangerCountType.Plus || type == ExchangerCountType.PlusTen )
        {
            if (!IsOverlimitMaterialItem())
            {
                return false;
            }
        }

        if( type == ExchangerCountType.Minus || type == ExchangerCountType.MinusTen )
        {
            // Blocks decreases at 1.
            if (countNumber <= 1)
            {
                return false;
            }
        }
        return true;
    }
    /*----------------------------------------------------------------*/
    // 素材数を変更する処理を行う(交換所の個数ボタンを押したときだけ呼び出す想定)
    private void UpdateExchangeMaterialNum( ExchangerCountType type, int num )
    {
        for (int i = 0; i < m_MaterialItems.Length; i++)
        {
            if (i < m_MaterialCount)
            {
                // consume_item_info is split again for each row, so the per-exchange amounts
                // always come from the exchanger rather than from the rows.
                m_ConsumeItemArray = m_ExchangerVo.consume_item_info.Split(';');

                m_MaterialItemSplits = m_ConsumeItemArray[i].Split(':');

                // The sign follows the button: plus adds and minus subtracts.
                int necessaryNum =
                    ( type == ExchangerCountType.Plus || type == ExchangerCountType.PlusTen)
                    ? int.Parse(m_MaterialItemSplits[2])
                    : int.Parse(m_MaterialItemSplits[2]) * -1;

                // Scaled by the number of exchanges; with 3 per exchange, PlusTen adds 30.
                necessaryNum = necessaryNum * num;
                m_MaterialItems[i].UpdateNum(necessaryNum);
            }
        }
    }
    /*----------------------------------------------------------------*/
    // 交換ボタンのアクティブの切替と下部テキスト変更の処理をする
    private void UpdateExchangeButtonAndText()
    {
        if (m_MaterialCount <= LAYOUT_ADJUST_MATERIAL_COUNT)
        {
            Vector2 pos = m_ExchangeMessageRectTransform.anchoredPosition;
            pos.y = CONFIRM_TEXT_POSITION_Y_1;
            m_ExchangeMessageRectTransform.anchoredPosition = pos;

            pos = m_ExchangeButtonOnRectTransform.anchoredPosition;
            pos.y = BUTTON_POSITION_Y_1;
            m_ExchangeButtonOnRectTransform.anchoredPosition = pos;

            pos = m_ExchangeButtonOffRectTransform.anchoredPosition;
            pos.y = BUTTON_POSITION_Y_1;
            m_ExchangeButtonOffRectTransform.anchoredPosition = pos;

            pos = m_CloseButtonRectTransform.anchoredPosition;
            pos.y = BUTTON_POSITION_Y_1;
            m_CloseButtonRectTransform.anchoredPosition = pos;
        }
        else
        {
            Vector2 pos = m_ExchangeMessageRectTransform.anchoredPosition;
            pos.y = CONFIRM_TEXT_POSITION_Y_2;
            m_ExchangeMessageRectTransform.anchoredPosition = pos;

            pos = m_ExchangeButtonOnRectTransform.anchoredPosition;
            pos.y = BUTTON_POSITION_Y_2;
            m_ExchangeButtonOnRectTransform.anchoredPosition = pos;

            pos = m_ExchangeButtonOffRectTransform.anchoredPosition;
            pos.y = BUTTON_POSITION_Y_2;
            m_ExchangeButtonOffRectTransform.anchoredPosition = pos;

            pos = m_CloseButtonRectTransform.anchoredPosition;
            pos.y = BUTTON_POSITION_Y_2;
            m_CloseButtonRectTransform.anchoredPosition = pos;
        }

        // The active exchange button and confirm text appear only when every row has enough;
        // otherwise the inactive button and the warning text appear.
        if (IsOverlimitMaterialItem())
        {
            m_ExchangeButtonOn.gameObject.SetActive(true);
            m_ExchangeButtonOff.gameObject.SetActive(false);
            m_ExchangeMessageText.text = text_mast_Proxy.Get_string("EXCHANGE_DIALOG_MESSAGE_EXCHANGE");
        }
        else
        {
            m_ExchangeButtonOn.gameObject.SetActive(false);
            m_ExchangeButtonOff.gameObject.SetActive(true);
            m_ExchangeMessageText.text = text_mast_Proxy.Get_string("EXCHANGE_DIALOG_MESSAGE_WARNING");
        }

        // 交換数の制限無し
        if (m_ExchangerVo.stock_num_per_term == 0 && m_ExchangerVo.term_times == 0)
        {
            // With no limit, the sold-out check is skipped.
            SetDisplayCountButton();
            return;
        }

        // 制限についてのテキストの上書き(交換数の制限有り)
        if (m_ExchangerVo.stock_num_per_term == m_ExchangerVo.term_times)
        {
            // Sold out overrides the choice just made, even if every row had enough.
            m_ExchangeButtonOn.gameObject.SetActive(false);
            m_ExchangeButtonOff.gameObject.SetActive(true);
            m_ExchangeMessageText.text = text_mast_Proxy.Get_string("EXCHANGE_DIALOG_NO_EXCAHNGEABLE_MESSAGE");
        }

        // The counter buttons are refreshed last, after the button and text state.
        SetDisplayCountButton();
    }
    /*----------------------------------------------------------------*/
    private void SetPositionMaterialItem( int count )
    {
        for (int i = 0; i < m_MaterialItemRectTransforms.Length; i++)
        {
            if (i < count)
            {
                m_MaterialItemRectTransforms[i].SetParent(m_MaterialItemActiveRoot, false);
            }
            else
            {
                m_MaterialItemRectTransforms[i].SetParent(m_MaterialItemInactiveRoot, false);
            }
        }

        // Layouts exist for 1 to 6 materials, and any other count keeps the previous positions. A
        // count of 6 reuses the five-material positions and adds a sixth.
        switch (count)
        {
            case 1:
                m_MaterialItemRectTransforms[0].anchoredPosition = OutGameConst.exchangerMaterialItemLayout1;
                break;
            case 2:
                m_MaterialItemRectTransforms[0].anchoredPosition = OutGameConst.exchangerMaterialItemLayout2_1;
                m_MaterialItemRectTransforms[1].anchoredPosition = OutGameConst.exchangerMaterialItemLayout2_2;
                break;
            case 3:
                m_MaterialItemRectTransforms[0].anchoredPosition = OutGameConst.exchangerMaterialItemLayout3_1;
                m_MaterialItemRectTransforms[1].anchoredPosition = OutGameConst.exchangerMaterialItemLayout3_2;
                m_MaterialItemRectTransforms[2].anchoredPosition = OutGameConst.exchangerMaterialItemLayout3_3;
                break;
            case 4:
                m_MaterialItemRectTransforms[0].anchoredPosition = OutGameConst.exchangerMaterialItemLayout4_1;
                m_MaterialItemRectTransforms[1].anchoredPosition = OutGameConst.exchangerMaterialItemLayout4_2;
                m_MaterialItemRectTransforms[2].anchoredPosition = OutGameConst.exchangerMaterialItemLayout4_3;
                m_MaterialItemRectTransforms[3].anchoredPosition = OutGameConst.exchangerMaterialItemLayout4_4;
                break;
            case 5:
            case 6:
                m_MaterialItemRectTransforms[0].anchoredPosition = OutGameConst.exchangerMaterialItemLayout5_1;
                m_MaterialItemRectTransforms[1].anchoredPosition = OutGameConst.exchangerMaterialItemLayout5_2;
                m_MaterialItemRectTransforms[2].anchoredPosition = OutGameConst.exchangerMaterialItemLayout5_3;
                m_MaterialItemRectTransforms[3].anchoredPosition = OutGameConst.exchangerMaterialItemLayout5_4;
                m_MaterialItemRectTransforms[4].anchoredPosition = OutGameConst.exchangerMaterialItemLayout5_5;

                if(count == 6)
                {
                    m_MaterialItemRectTransforms[5].anchoredPosition = OutGameConst.exchangerMaterialItemLayout5_6;
                }
                break;
        }
        
    }
    /*----------------------------------------------------------------*/
    private void OnClickExchangeButton()
    {
        // Both click handlers invoke the callbacks from Init directly, so Init must have run
        // first.
        m_ExchangeAction();
    }
    /*----------------------------------------------------------------*/
    private void OnClickCloseButton()
    {
        m_CloseAction();
    }

    #region 交換等のボタンの制御系
    /*----------------------------------------------------------------*/
    private void OnDown( ExchangerCountType type )
    {
        // falseなら設定されていないのでスルー
        if( ! m_IsSetItem )
        {
            return;
        }

        // The sound plays for any counter press once an item is set, even if the count then does
        // not change.
        SA.m_SoundManagerCtrl.PlayCommonSE( CommonSeType.MODIFY_CHANGE_NUM_BUTTON );

        switch (type)
        {
            case ExchangerCountType.Plus :
            case ExchangerCountType.PlusTen :
                // Plus only acts while every row has enough for the current count. Plus steps by
                // exchangerSelectCountOne and PlusTen by exchangerSelectCountTen, and the minus
                // pair does the same below.
                if( IsOverlimitMaterialItem() )
                {
                    CountItemNumber(type, type == ExchangerCountType.Plus ? OutGameConst.exchangerSelectCountOne : OutGameConst.exchangerSelectCountTen);
                }                
                break;
            case ExchangerCountType.Minus :
            case ExchangerCountType.MinusTen :
                if(countNumber > 0)
                {
                    CountItemNumber(type, type == ExchangerCountType.Minus ? OutGameConst.exchangerSelectCountOne : OutGameConst.exchangerSelectCountTen);
                }
                break;
        }

    }
    /*----------------------------------------------------------------*/
    private void OnUp()
    {
        // falseなら設定されていないのでスルー
        if( ! m_IsSetItem )
        {
            // Nothing happens on release beyond this check.
            return;
        }
    }
    #endregion
}
