/*
 * Shows the current step number of a gacha group as one or two digit sprites. Init records the
 * group and step. On a first display or a group change it redraws at once. When only the step
 * changes within the same group it sets a pending flag. Update then waits until
 * SA.m_CommonCanvasCtrl.IsFade2DOut() is true, writes the digits, starts the FadeZoomEffect
 * overlay and plays a sound. It hides the overlay once both effects report IsEnd.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ガチャ詳細シーンのステップ数表示コントローラ
/// </summary>
public class GachaStepInfoCtrl : MonoBehaviour
{
    /// <summary>
    /// 1の位のImageオブジェクト
    /// </summary>
    [SerializeField, Header("1の位のImageオブジェクト")]
    private Image m_OneDigitImage;

    /// <summary>
    /// 10の位のImageオブジェクト
    /// </summary>
    [SerializeField, Header("10の位のImageオブジェクト")]
    private Image m_TenDigitImage;

    /// <summary>
    /// エフェクト用オブジェクト
    /// </summary>
    [SerializeField, Header("エフェクト用オブジェクト")]
    private GameObject m_EffectObject;

    /// <summary>
    /// エフェクト用：1の位のImageオブジェクト
    /// </summary>
    [SerializeField, Header("エフェクト用：1の位のImageオブジェクト")]
    private Image m_EffectOneDigitImage;

    /// <summary>
    /// エフェクト用：10の位のImageオブジェクト
    /// </summary>
    [SerializeField, Header("エフェクト用：10の位のImageオブジェクト")]
    private Image m_EffectTenDigitImage;

    /// <summary>
    /// ステップ数の表記に使用する画像群
    /// </summary>
    [SerializeField, Header("ステップ数の表記に使用する画像群")]
    private List<Sprite> m_NumberSprites;

    /// <summary>
    /// 現在選択されているガチャグループ名
    /// </summary>
    private string m_CurrentGachaGroupId = string.Empty;

    /// <summary>
    /// 現在表示させるステップ数
    /// </summary>
    private int m_CurrentStep = -1;

    /// <summary>
    /// エフェクトしているか
    /// </summary>
    private bool m_IsPlayEffectAnimation = false;

    /// <summary>
    /// エフェクトの挙動を制御するスクリプト
    /// </summary>
    private FadeZoomEffect m_OneDigitEffect;

    /// <summary>
    /// エフェクトの挙動を制御するスクリプト
    /// </summary>
    private FadeZoomEffect m_TenDigitEffect;

    /// <summary>
    /// Used only for the error log in Init.
    /// </summary>
    private BaseDebug m_BaseDebug = new BaseDebug();

    private void Awake()
    {
        // The effect scripts sit on the effect digit images and are cached once here for Update.
        m_OneDigitEffect = m_EffectOneDigitImage.gameObject.GetComponent<FadeZoomEffect>();
        m_TenDigitEffect = m_EffectTenDigitImage.gameObject.GetComponent<FadeZoomEffect>();
        // The display starts as a single visible ones digit with the tens digit and the effect
        // overlay hidden.
        m_OneDigitImage.gameObject.SetActive(true);
        m_TenDigitImage.gameObject.SetActive(false);
        m_EffectObject.SetActive(false);

    }

    /// <summary>
    /// 毎Frame
    /// </summary>
    private void Update()
    {
        // Skips all work when no effect is pending and the overlay is already hidden.
        if (!m_IsPlayEffectAnimation &&
            !m_EffectObject.activeSelf)
        {
            return;
        }

        // A pending step change is played only after the shared 2D fade reports it has faded out,
        // so the new number appears with the effect and not during the fade.
        if (m_IsPlayEffectAnimation &&
            SA.m_CommonCanvasCtrl.IsFade2DOut())
        {
            m_EffectObject.SetActive(true);

            // Both the normal digits and the overlay digits get the new step, so the normal digits
            // show the same number once the overlay is hidden.
            SetDigitToImage(m_CurrentStep, m_TenDigitImage, m_OneDigitImage);
            SetDigitToImage(m_CurrentStep, m_EffectTenDigitImage, m_EffectOneDigitImage);
            m_OneDigitEffect.Reset();
            m_OneDigitEffect.OnStart();
            // After SetDigitToImage, the tens effect image is active only for steps of 10 or more,
            // so only then is the tens effect restarted.
            if (m_EffectTenDigitImage.gameObject.activeSelf)
            {
                m_TenDigitEffect.Reset();
                m_TenDigitEffect.OnStart();
            }

            SA.m_SoundManagerCtrl.PlaySE("se050", 1.0f, 1.0f);
            // Clearing the flag makes the effect play once per step change; later frames only
            // check whether it has ended.
            m_IsPlayEffectAnimation = false;
        }

        // Checked every frame while the overlay is visible, including the frame the effect starts.
        if (m_OneDigitEffect.IsEnd &&
            m_TenDigitEffect.IsEnd)
        {
            m_EffectObject.SetActive(false);
        }
    }


    /// <summary>
    /// ステップ数（int）を各桁のセットする
    /// </summary>
    private void SetDigitToImage(int step, Image tenImage, Image oneImage)
    {
        // Splits the step into digits; step 12 gives tens 1 and ones 2, and step 7 gives tens 0,
        // which hides the tens image.
        int tenDigitNum = step / 10;
        int oneDigitNum = step % 10;

        if (tenDigitNum <= 0)
        {
            tenImage.gameObject.SetActive(false);
        }
       else
       {
            tenImage.gameObject.SetActive(true);
            // m_NumberSprites is indexed by the digit value itself, so index n must hold the
            // sprite for n.
            tenImage.sprite = m_NumberSprites[tenDigitNum];
       }

        oneImage.sprite = m_NumberSprites[oneDigitNum];
    }

    /// <summary>
    /// ダイアログのInit時、表示数の書き換えが必要か判定を行い
    /// 必要なら表示数の書き換え変更を行う
    /// </summary>
    public void Init(string gachaGroupId, int newStep)
    {
        // Any overlay still visible from an earlier step is hidden before the new value is
        // handled.
        m_EffectObject.SetActive(false);

        // When the object is inactive or the step has not changed, only the group id is recorded
        // and the shown digits stay as they are.
        if (!gameObject.activeSelf || m_CurrentStep == newStep)
        {
            m_CurrentGachaGroupId = gachaGroupId;
            return;
        }

        // 初回または別のグループのガチャ詳細に行った際は、演出なしで表示を更新する
        if (m_CurrentStep == -1 ||
            m_CurrentGachaGroupId != gachaGroupId)
        {
            // A first display (step -1) or a switch to another group redraws without an effect.
            m_CurrentGachaGroupId = gachaGroupId;
            m_CurrentStep = newStep;
        }
        else if (m_CurrentGachaGroupId == gachaGroupId)
        {
            if (m_CurrentStep != newStep)
            {
                m_CurrentStep = newStep;
                // A new step in the same group defers drawing to Update, which plays the effect
                // after the fade.
                m_IsPlayEffectAnimation = true;
            }
            else
            {
                m_BaseDebug.LogErrorFormat("ステップ数が異常です。Current{0}, new{1}", m_CurrentStep, newStep);
                return;
            }
        }

        // With an effect pending, the digits are written in Update, so they are not drawn here.
        if (!m_IsPlayEffectAnimation)
        {
            SetDigitToImage(m_CurrentStep, m_TenDigitImage, m_OneDigitImage);
        }
    }

    // 破棄(明示的に破棄しないとimageが解放できず残ることがある)
    private void OnDestroy()
    {
        // Each digit image is destroyed through MemUtil.SafeDestroyImage, which takes the field by
        // ref.
        MemUtil.SafeDestroyImage(ref m_OneDigitImage);
        MemUtil.SafeDestroyImage(ref m_TenDigitImage);
        MemUtil.SafeDestroyImage(ref m_EffectOneDigitImage);
        MemUtil.SafeDestroyImage(ref m_EffectTenDigitImage);

        // Each sprite reference is cleared before the list itself is emptied.
        for(int i = 0; i < m_NumberSprites.Count; i++)
        {
            m_NumberSprites[i] = null;
        }
        m_NumberSprites.Clear();
    }
}
