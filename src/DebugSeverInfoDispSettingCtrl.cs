/*
 * Debug toggle handler that saves the server-info display setting to PlayerPrefs and then notifies
 * the optional OnSeverInfoDispToggleClick callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/*!----------------------------------------------------------
  @brief      デバッグ用サーバ情報表紙設定コンロトール
-------------------------------------------------------------*/
public class DebugSeverInfoDispSettingCtrl : MonoBehaviour {

    #region Inspector
    [SerializeField]
    private Toggle TOG_SeverInfoDisp;
    #endregion

    #region プロパティ系

    public Action OnSeverInfoDispToggleClick { set; get; }                          //!< サーバ情報表示トグル :選択時のコールバック
    #endregion


    #region UnityCallback
    //-----------------------------------------------------
    //!< onClick *トグル
    //-----------------------------------------------------
    public void OnValueChanged_Toggle_SeverInfoDisp() {
        //!< 次回起動時も記憶する
        PlayerPrefs.SetInt(PP_KEY.dispServerInfoELabel, (TOG_SeverInfoDisp.isOn ? 1 : 0));

        // The value is stored as 1 for on and 0 for off before the callback runs, so a listener
        // reading PlayerPrefs sees the new value.
        if (OnSeverInfoDispToggleClick != null)
        {
            OnSeverInfoDispToggleClick();
        }
    }
    #endregion
}
