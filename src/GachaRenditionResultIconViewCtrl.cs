using System;
using UnityEngine;

/// <summary>
/// ガチャ演出　リザルトのアイコン表示に使用するオブジェクトのフェード制御を持つクラス
/// </summary>
public class GachaRenditionResultIconViewCtrl : MonoBehaviour
{
    /// <summary>
    /// モード
    /// </summary>
    private enum MODE
    {
        /// <summary>
        /// 処理なし
        /// </summary>
        NONE,

        /// <summary>
        /// 待機中
        /// </summary>
        WAIT,

        /// <summary>
        /// フェードイン中
        /// </summary>
        FADE_IN,

        /// <summary>
        /// フェードアウト中
        /// </summary>
        FADE_OUT
    }

    /// <summary>
    /// 透過用のCanvasGroup
    /// </summary>
    [SerializeField, Header("透過用のCanvasGroup")]
    private CanvasGroup m_CanvasGroup;

    /// <summary>
    /// 経過時間
    /// </summary>
    private float m_CurrentTime;

    /// <summary>
    /// コールバック
    /// </summary>
    private Action m_Callback;

    /// <summary>
    /// 透過完了までの時間
    /// </summary>
    private const float FADE_TIME = 0.3f;

    /// <summary>
    /// 透過度
    /// </summary>
    private float m_Alpha = 1f;

    /// <summary>
    /// スケール値
    /// </summary>
    private Vector3 m_Scale = Vector3.one;

    /// <summary>
    /// 現在のモード
    /// </summary>
    private MODE m_Mode = MODE.WAIT;

    // フェードインの完了判定
    public bool IsFadeIn()
    {
        // Fade-in counts as complete only once the mode is back to WAIT and alpha has reached 1.
        // The initial WAIT state with alpha 1 also counts as complete.
        return m_Mode == MODE.WAIT && m_CanvasGroup.alpha >= 1f;
    }

    /// <summary>
    /// 現在のフェードアウトの完了判定
    /// </summary>
    public bool IsFadeOut()
    {
        // Fade-out counts as complete only in WAIT with alpha at or below 0. Right after
        // StartFadeOut this is false, because the mode is FADE_OUT.
        return m_Mode == MODE.WAIT && m_CanvasGroup.alpha <= 0f;
    }

    // 情報値のセット
    private void SetParameter()
    {
        m_CanvasGroup.alpha = m_Alpha;
        gameObject.transform.localScale = m_Scale;
    }

    /// <summary>
    /// Alpha and scale move linearly over FADE_TIME. For example, 0.15s into a fade-out gives per =
    /// 1 - 0.15/0.3 = 0.5.
    /// </summary>
    private void Update()
    {
        if (m_Mode == MODE.WAIT) return;
        m_CurrentTime += Time.deltaTime;
        var per = m_CurrentTime / FADE_TIME;
        if (m_Mode == MODE.FADE_OUT) per = 1 - per;
        // Past the end, per is clamped to exactly 1 or 0, so a large frame delta cannot overshoot.
        // The callback then runs once, in the same frame the mode returns to WAIT.
        if (m_CurrentTime >= FADE_TIME)
        {
            m_CurrentTime = FADE_TIME;
            if (m_Mode == MODE.FADE_IN) per = 1f;
            else per = 0f;
            m_Mode = MODE.WAIT;
        }
        m_Alpha = per;
        m_Scale = new Vector3(per, per, per);
        SetParameter();
        if (m_Mode == MODE.WAIT && m_Callback != null) m_Callback();
    }

    /// <summary>
    /// 演出開始時の処理
    /// フェードインに使用する。
    /// パラメータをセットし
    /// </summary>
    public void StartFadeIn(Action callback = null)
    {
        // A start request is ignored while a fade is running, so its callback is dropped too.
        if (m_Mode != MODE.WAIT) return;
        m_Callback = callback;
        m_Mode = MODE.FADE_IN;
        m_CurrentTime = 0f;
        m_Alpha = 0f;
        // The icon starts invisible and at zero scale before the first Update, which avoids a
        // one-frame flash at full size.
        m_Scale = Vector3.zero;
        SetParameter();
    }

    /// <summary>
    /// 演出が始まる前に必要な情報を初期化し、
    /// 演出開始時の処理を始める
    /// フェードアウトに使用する
    /// </summary>
    public void StartFadeOut(Action callback = null)
    {
        if (m_Mode != MODE.WAIT) return;
        m_Callback = callback;
        m_Mode = MODE.FADE_OUT;
        m_CurrentTime = 0f;
        m_Alpha = 1f;
        m_Scale = Vector3.one;
        SetParameter();
    }
}
