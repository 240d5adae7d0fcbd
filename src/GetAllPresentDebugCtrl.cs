/*
 * Runs a debug "receive all presents" sequence as a state machine that advances once per frame in
 * Update. GetAllPresent starts it. The following frames request the present list and poll until it
 * answers, then gather every present id from SVO.m_PresentList, request receiving them all, and
 * poll again. A failure shows an error dialog; success shows a dialog whose close button returns
 * to the title screen. Both outcomes close the loading overlay and return to NONE.
 */
using System.Collections.Generic;

using UnityEngine;

public class GetAllPresentDebugCtrl : MonoBehaviour
{
    /// <summary>
    /// Public, so other code can set the state directly; ModeChange performs the same write.
    /// </summary>
    public MODE m_Mode;

    private PresentListVO m_PresentList = new PresentListVO();
    private List<long> m_PresentIdList = new List<long>();

    public void ModeChange(GetAllPresentDebugCtrl.MODE mode)
    {
        m_Mode = mode;
    }

    // Update is called once per frame
    void Update()
    {
        switch(m_Mode)
        {
            case GetAllPresentDebugCtrl.MODE.NONE:
                {
                }
                break;

            case GetAllPresentDebugCtrl.MODE.GET_ALL_PRESENT_LIST_INIT:
                {
                    m_PresentIdList.Clear();
                    // The list result is written into m_PresentList, while the ids gathered later
                    // are read from SVO.m_PresentList.
                    PresentBoxProxy.GetPresentList_Call(m_PresentList, -1, -1);
                    // This loading overlay stays open until the sequence ends in one of the two
                    // polling states.
                    SA.m_APILoadingCtrl.OpenRq();
                    this.ModeChange(GetAllPresentDebugCtrl.MODE.GET_ALL_PRESENT_LIST_LOOP);
                }
                break;

            case GetAllPresentDebugCtrl.MODE.GET_ALL_PRESENT_LIST_LOOP:
                {
                    // A status of -1 means no reply yet and waits another frame, 1 is an error,
                    // and any other code is treated as success.
                    if (PresentBoxProxy.m_GetPresentList.GetStatusCode() == -1)
                    {//リクエストの返答無い
                        break;
                    }
                    else if (PresentBoxProxy.m_GetPresentList.GetStatusCode() == 1)
                    {//リクエスト返答異常ありエラーコード表示
                        SA.m_CommonDialogCtrl.OpenRq(1, "Failed", "プレゼントの一括受け取りに失敗しました。\nerror:" + PresentBoxProxy.m_GetPresentList.GetErrorCode(), false, string.Empty, () => { }, true, "閉じる", () => { SA.m_CommonDialogCtrl.CloseRq(); }, false, string.Empty, () => { }, false, true, AnimatorUpdateMode.Normal);

                        SA.m_APILoadingCtrl.CloseRq();

                        this.ModeChange(GetAllPresentDebugCtrl.MODE.NONE);
                    }
                    else
                    {
                        this.ModeChange(MODE.GET_ALL_PRESENT_INIT);
                        break;
                    }
                }
                break;

            case GetAllPresentDebugCtrl.MODE.GET_ALL_PRESENT_INIT:
                {
                    // The ids were cleared in the list-request state, so this list holds only this
                    // run's presents; an empty present list still sends the receive call with no
                    // ids.
                    for (int i = 0; i < SVO.m_PresentList.presents.Count; i++)
                    {
                        m_PresentIdList.Add(SVO.m_PresentList.presents[i].present_id);
                    }

                    PresentBoxProxy.ReceivePresent_Call(m_PresentIdList, null);

                    // API受け取りまち
                    this.ModeChange(GetAllPresentDebugCtrl.MODE.GET_ALL_PRESENT_LOOP);
                }
                break;

            case GetAllPresentDebugCtrl.MODE.GET_ALL_PRESENT_LOOP:
                {
                    // Completion here is tracked by m_callback_task_finish rather than a -1
                    // status; the empty branch waits another frame.
                    if( PresentBoxProxy.m_ReceivePresent.m_callback_task_finish == false )
                    {//まだ待て

                    }
                    else
                    if( PresentBoxProxy.m_ReceivePresent.GetStatusCode() == 1 )
                    {//リクエスト返答異常ありエラーコード表示
                        SA.m_CommonDialogCtrl.OpenRq( 1, "Failed", "プレゼントの一括受け取りに失敗しました。\nerror:" + PresentBoxProxy.m_ReceivePresent.GetErrorCode(), false, string.Empty, () => {}, true, "閉じる", () => {SA.m_CommonDialogCtrl.CloseRq();}, false, string.Empty, () => {}, false, true );

                        SA.m_APILoadingCtrl.CloseRq();

                        this.ModeChange(GetAllPresentDebugCtrl.MODE.NONE);
                    }
                    else
                    {
                        SA.m_APILoadingCtrl.CloseRq();
                        // The success dialog's close button calls ReturnTitle, so a successful run
                        // ends at the title screen.
                        SA.m_CommonDialogCtrl.OpenRq(1, string.Empty, "プレゼントの一括受け取りが完了しました\nタイトル画面に戻ります", false, string.Empty, () => { }, true, "閉じる", () => {SA.m_SQManager.ReturnTitle();}, false, string.Empty, () => { }, false, true, AnimatorUpdateMode.Normal);

                        this.ModeChange(GetAllPresentDebugCtrl.MODE.NONE);
                        break;
                    }
                }
                break;
        }
    }

    public void GetAllPresent()
    {
        // Takes effect on the next Update; calling it during a run restarts the sequence from the
        // list request.
        this.ModeChange(GetAllPresentDebugCtrl.MODE.GET_ALL_PRESENT_LIST_INIT);
    }

public enum MODE
{
    NONE,
    START,
    GET_ALL_PRESENT_LIST_INIT,
    GET_ALL_PRESENT_LIST_LOOP,
    GET_ALL_PRESENT_INIT,
    GET_ALL_PRESENT_LOOP,
}
}
