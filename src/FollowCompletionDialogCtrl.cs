/*
 * Standard dialog confirming a follow, whose message names the battle helper from SVO and which
 * plays common sound effect 5 on opening.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public class FollowCompletionDialogCtrl : StandardDialogCtrl
{
    #region  SerializeField
    [SerializeField]
    private Text m_MessageText = null;    //　メッセージテキスト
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
        // base.Init runs first. The helper's user name then fills the message format.
        m_MessageText.text = string.Format(text_mast_Proxy.Get_string("FOLLOW_COMPLETE_DIALOG_MESSAGE"), SVO.battle_helper.user_name);
    }
    #endregion

    #region FunctionCheck
    /// <summary>
    /// アクティブ状態へ
    /// </summary>
    override public void Open()
    {
        // The sound is played before the base open logic runs.
        SA.m_SoundManagerCtrl.PlayCommonSE(5);
        base.Open();
    }

    #endregion
}
