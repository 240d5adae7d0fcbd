/*
 * Loads the item icon sprite for a currency type into m_Image, sizes it, then calls an optional
 * completion callback; OnDestroy detaches the sprite.
 */
using UnityEngine;
using UnityEngine.UI;

/* ----------------------------------------------------------
 * 
 * 概要 ： 通貨アイコン制御
 *
 * 作成日： 2016/5/11
 * 
 * ----------------------------------------------------------
 */
public class CurrencyIconCtrl : MonoBehaviour {

    [SerializeField]
    private Image m_Image;

    /// <summary>
    /// アイコン表示のデータをセットする
    /// </summary>
    /// <param name="a_CurrencyType">アイテムタイプ str_8_curie とか</param>
    public void Init( string a_CurrencyType, float a_IconSize = 83, System.Action a_callback = null )
    {
        // The callback is kept in a field, so a second Init before the first load returns replaces
        // the callback that both loads will call.
        this.m_LoadCompletedCallback = a_callback;
        ResourceUtil.LoadItemIconSprite(
            a_CurrencyType,
            (sp) =>
            {
                if( sp != null )
                {
                    // 成功したときだけ設定.
                    m_Image.sprite = sp;
                }
                // The size is applied even when the load gave no sprite; for example, the default
                // 83 gives an 83 x 83 rect.
                m_Image.rectTransform.sizeDelta = new Vector2(a_IconSize, a_IconSize);

                if (m_LoadCompletedCallback != null)
                {
                    m_LoadCompletedCallback();
                }
            },
            showWhiteTexture: true);
    }



    private void OnDestroy()
    {
        // アイコンを外すと共有アセットが消えるので必ず外す.
        m_Image.sprite = null;
    }

    private System.Action m_LoadCompletedCallback;
}
