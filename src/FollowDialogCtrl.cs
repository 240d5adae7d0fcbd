/*
 * Standard dialog asking whether to follow the battle helper held in SVO. Init fills the captions
 * and message, builds the helper card, and shows the follow count as current over maximum. When
 * the current count has reached the maximum, a warning and a grayed-out yes button take the place
 * of the decision button. Opening plays common sound effect 5 before the base open logic.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class FollowDialogCtrl : StandardDialogCtrl
{
    #region  SerializeField
    [SerializeField]
    private Text m_Caption = null;  //　キャプション
    [SerializeField]
    private Text m_MessageText = null;    //　メッセージテキスト
    [SerializeField]
    private Text m_FollowNum = null;    //　フォロー人数
    [SerializeField]
    private Text m_NoButtonCaption = null;  //　noボタンのテキスト
    [SerializeField]
    private Text m_YesButtonCaption = null;  //　yesボタンのテキスト
    [SerializeField]
    private Text m_GrayoutYesButtonCaption = null;  //　グレーアウト状態のyesボタンのテキスト
    [SerializeField]
    private GameObject m_Warning = null;  //　フォロー数を超えた時のメッセージ
    [SerializeField]
    private GameObject m_GrayOutButton = null;  //　グレーアウトしたボタン
    [SerializeField]
    private QuestHelperCtrl m_Helper = null;  //　ヘルパー
    #endregion

    #region  Initialize
    /// <summary>
    /// 必要な変数の初期化
    /// </summary>
    /// <param name="a_DecisionCallBack">YesButtonを押した時のコールバック</param>
    /// <param name="a_CancellCallBack">NoButtonを押した時のコールバック</param>
    override public void Init( Action a_DecisionCallBack, Action a_CancellCallBack, bool a_OpenByStart = true)
    {

        base.Init(a_DecisionCallBack, a_CancellCallBack, a_OpenByStart);
        m_Caption.text = text_mast_Proxy.Get_string("QUEST_RESULT_HELPER_FOLLOW_CAPTION");
        // The helper's user name is wrapped in a yellow rich-text color tag inside the second
        // message line.
        m_MessageText.text = text_mast_Proxy.Get_string("QUEST_RESULT_HELPER_FOLLOW_01") + "\n" + string.Format(text_mast_Proxy.Get_string("QUEST_RESULT_HELPER_FOLLOW_02"),
            "<color=yellow>"+SVO.battle_helper.user_name+"</color>");
        m_Helper.Make(SVO.battle_helper,null);
        m_Helper.SetFavoriteChara(SVO.battle_helper.m_HelperFavoriteCharaIndex);
        // Example: 48 of 50 renders as "48" followed by "/50" in a smaller size.
        m_FollowNum.text = string.Format("{0}<size=20>/{1}</size>",SVO.user_data.curr_follow_cnt,SVO.user_data.max_follow_cnt);
        // True once current reaches the maximum, for example at 50 of 50, not only when it exceeds
        // it.
        bool isWarning = SVO.user_data.max_follow_cnt <= SVO.user_data.curr_follow_cnt;
        m_NoButtonCaption.text = text_mast_Proxy.Get_string("QUEST_RESULT_HELPER_FOLLOW_NO");
        m_YesButtonCaption.text = text_mast_Proxy.Get_string("QUEST_RESULT_HELPER_FOLLOW_YES");
        // The grayed copy carries the same yes text as the real button.
        m_GrayoutYesButtonCaption.text = text_mast_Proxy.Get_string("QUEST_RESULT_HELPER_FOLLOW_YES");
        //フォロー人数が最大を超えていた場合はWarningを表示、Yesボタンを非表示に
        m_Warning.SetActive(isWarning);
        m_GrayOutButton.SetActive(isWarning);
        // The base decision button is hidden while warning, so only the grayed copy appears in its
        // place.
        m_DecisionButton.gameObject.SetActive(!isWarning);
        // The helper card is shown without its info button and with input turned off.
        m_Helper.SetActiveInfoButton(false);
        m_Helper.SetButtonInteractiveNoChangeColor(false);
        SetUseCustomSE(true);

        JalbeBex.ScenarioTranslator.Me.TranslateGameObject(gameObject);
    }
    #endregion

    #region FunctionCheck
    /// <summary>
    /// アクティブ状態へ
    /// </summary>
    override public void Open()
    {
        SA.m_SoundManagerCtrl.PlayCommonSE(5);
        base.Open();
    }

    #endregion
}
