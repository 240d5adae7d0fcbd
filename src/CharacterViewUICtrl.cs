/*
 * Coordinates the character view's UI parts so they follow device rotation and the system-button
 * toggle. Start initialises every part and loads a count/max format string, and Init snaps the
 * parts back to the horizontal layout and marks the system button as clicked. VerticalRotate and
 * HorizontalRotate start matching tweens on all parts and pick the sub-menu and emote-button
 * variants from the shared m_IsCliclSystemButton flag. OnSystemButton sets that flag, moves the
 * sub-menu and fades its alpha frame by frame. The other methods fill in button titles, the face
 * and animation images, and their tint.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CharacterViewUICtrl : MonoBehaviour
{
    /// <summary> 回転角に誤差が生まれた時の幅 </summary>
    private const float RANGE_OF_ERROR = 0.1f;

    [SerializeField]
    private CharacterViewWindowRotateButtonCtrl m_CharacterViewWindowRotateButtonCtrl = null;
    [SerializeField]
    private CharacterViewHideButtonCtrl m_CharacterViewHideButtonCtrl = null;
    [SerializeField]
    private CharacterViewReturnButtonCtrl m_CharacterViewReturnButtonCtrl = null;
    [SerializeField]
    private CharacterViewSystemButtonCtrl m_CharacterViewSystemButtonCtrl = null;
    [SerializeField]
    private CharacterViewSubMenuCtrl m_CharacterViewSubMenuCtrl = null;
    [SerializeField]
    private CharacterViewBGCtrl m_CharacterViewBGCtrl = null;
    [SerializeField]
    private CharacterViewPlayEmoteButtonCtrl m_CharacterViewPlayEmoteButtonCtrl = null;
    [SerializeField]
    private ButtonCtrl m_PlayVoiceButtonCtrl = null;
    [SerializeField]
    private ButtonCtrl m_FaceButtonCtrl = null;
    [SerializeField]
    private Sprite[] m_FaceButtonSprites = null;
    [SerializeField]
    private Image m_FaceImage = null;
    [SerializeField]
    private Image m_FaceDefaultImage = null;
    [SerializeField]
    private ButtonCtrl m_AnimationButtonCtrl = null;
    [SerializeField]
    private Image m_AnimationDefaultImage = null;
    [SerializeField]
    private CharacterViewMessageAnimationCtrl m_CharacterViewMessageAnimationCtrl = null;

    /// <summary>
    /// Same 90-degree Z turn as the base class; Portrait is checked against 90 and
    /// PortraitUpsideDown against 360 - 90 = 270.
    /// </summary>
    public readonly Vector3 ROTATE = new Vector3(0f, 0f, 90f);
    /// <summary>
    /// Divisor for the fade: FadeTo steps alpha by the gap over 60 / 4 = 15, so a full fade takes
    /// about 15 frames.
    /// </summary>
    private static float ACTION_SPEED = 60f;
    /// <summary>
    /// Chooses which sub-menu and emote-button animations the rotation methods use; it starts true
    /// and Init sets it back to true.
    /// </summary>
    private bool m_IsCliclSystemButton = true;
    private string m_CurrentAndMaxNum = string.Empty;
    /// <summary>
    /// Key looked up in text_mast_Proxy for the format string stored in m_CurrentAndMaxNum.
    /// </summary>
    private readonly string CURRENT_AND_MAX_NUM = "CURRENT_AND_MAX_NUM";
    private BaseDebug m_BaseDebug = new BaseDebug();

	/// <summary>
	/// 初期化
	/// </summary>
	private void Start()
    {
        // Each part's Init runs here once; for the rotate button this records its three layout
        // positions from where it is placed.
        m_CharacterViewWindowRotateButtonCtrl.Init();
        m_CharacterViewHideButtonCtrl.Init();
        m_CharacterViewReturnButtonCtrl.Init();
        m_CharacterViewSystemButtonCtrl.Init();
        m_CharacterViewSubMenuCtrl.Init();
        m_CharacterViewBGCtrl.Init();
        m_CharacterViewPlayEmoteButtonCtrl.Init();
        m_CharacterViewMessageAnimationCtrl.Init();

        // Empty until Start runs, so titles set before then format an empty string and come out
        // empty.
        m_CurrentAndMaxNum = text_mast_Proxy.Get_string(CURRENT_AND_MAX_NUM);
    }

	/// <summary>
	/// 破棄
	/// </summary>
	private void OnDestroy()
    {
        // Passes the face sprite array to MemUtil.SafeReleaseSprite when this object is destroyed.
        MemUtil.SafeReleaseSprite(m_FaceButtonSprites);
    }

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
    {
        // Snaps every part to its horizontal layout with no tween.
        m_CharacterViewWindowRotateButtonCtrl.InitRectTransform();
        m_CharacterViewHideButtonCtrl.InitRectTransform();
        m_CharacterViewReturnButtonCtrl.InitRectTransform();
        m_CharacterViewSystemButtonCtrl.InitRectTransform();
        m_CharacterViewSubMenuCtrl.InitRectTransform();
        m_CharacterViewBGCtrl.InitRectTransform();
        m_CharacterViewPlayEmoteButtonCtrl.InitRectTransform();
        m_CharacterViewMessageAnimationCtrl.InitRectTransform();
        m_IsCliclSystemButton = true;
    }

    /// <summary>
    /// 指定した方向に回転しているか？
    /// </summary>
    /// <param name="screen_orientation"></param>
    /// <returns></returns>
    public bool IsRotate(ScreenOrientation screen_orientation)
    {
        // Only the rotate button's angle is checked, read as a 0–360 world Euler Z.
        float z = m_CharacterViewWindowRotateButtonCtrl.GetRotate().z;

        switch (screen_orientation)
        {
            case ScreenOrientation.Portrait:
                // Portrait tests only a lower bound: it returns true while z ≤ 89.9, so z = 45
                // gives true while z = 90 or z = 270 gives false.
                return !(ROTATE.z - RANGE_OF_ERROR < z);
            case ScreenOrientation.PortraitUpsideDown:
                // Returns true unless z lies strictly between 269.9 and 270.1.
                return !(360f - ROTATE.z + RANGE_OF_ERROR > z && 360f - ROTATE.z - RANGE_OF_ERROR < z);
            default:
                // Landscape and other orientations return true unless z lies strictly between -0.1
                // and 0.1; since eulerAngles reads 0–360, an angle of 359.95 also gives true.
                return !(RANGE_OF_ERROR > z && -RANGE_OF_ERROR < z);
        }
    }

    /// <summary>
    /// 横表示を起動中の端末を縦表示に回転させた際のアニメーション
    /// </summary>
    public void VerticalRotate()
    {
        // LandscapeRight uses the right vertical layout; any other orientation, including
        // LandscapeLeft, goes to the left one.
        if (Screen.orientation == ScreenOrientation.LandscapeRight)
        {
            m_CharacterViewWindowRotateButtonCtrl.RightVerticalAnimation();
            m_CharacterViewHideButtonCtrl.RightVerticalAnimation();
            m_CharacterViewReturnButtonCtrl.RightVerticalAnimation();
            m_CharacterViewSystemButtonCtrl.RightVerticalAnimation();
            m_CharacterViewBGCtrl.RightVerticalAnimation();
            m_CharacterViewMessageAnimationCtrl.RightVerticalAnimation();
            // While the flag is set, the sub-menu and emote button use their OnSystemButton
            // variants of the vertical animation.
            if (m_IsCliclSystemButton)
            {
                m_CharacterViewSubMenuCtrl.OnSystemButtonRightVerticalAnimation();
                m_CharacterViewPlayEmoteButtonCtrl.OnSystemButtonRightVerticalAnimation();
            }
            else
            {
                m_CharacterViewSubMenuCtrl.RightVerticalAnimation();
                m_CharacterViewPlayEmoteButtonCtrl.RightVerticalAnimation();
            }
        }
        else
        {
            m_CharacterViewWindowRotateButtonCtrl.LeftVerticalAnimation();
            m_CharacterViewHideButtonCtrl.LeftVerticalAnimation();
            m_CharacterViewReturnButtonCtrl.LeftVerticalAnimation();
            m_CharacterViewSystemButtonCtrl.LeftVerticalAnimation();
            m_CharacterViewBGCtrl.LeftVerticalAnimation();
            m_CharacterViewMessageAnimationCtrl.LeftVerticalAnimation();
            if (m_IsCliclSystemButton)
            {
                m_CharacterViewSubMenuCtrl.OnSystemButtonLeftVerticalAnimation();
                m_CharacterViewPlayEmoteButtonCtrl.OnSystemButtonLeftVerticalAnimation();
            }
            else
            {
                m_CharacterViewSubMenuCtrl.LeftVerticalAnimation();
                m_CharacterViewPlayEmoteButtonCtrl.LeftVerticalAnimation();
            }
        }
    }

    /// <summary>
    /// 縦表示を起動中の端末を横表示に回転させた際のアニメーション
    /// </summary>
    public void HorizontalRotate()
    {
        // Same parts as VerticalRotate, this time tweened toward the horizontal layout.
        m_CharacterViewWindowRotateButtonCtrl.HorizontalAnimation();
        m_CharacterViewHideButtonCtrl.HorizontalAnimation();
        m_CharacterViewReturnButtonCtrl.HorizontalAnimation();
        m_CharacterViewSystemButtonCtrl.HorizontalAnimation();
        m_CharacterViewBGCtrl.HorizontalAnimation();
        m_CharacterViewMessageAnimationCtrl.HorizontalAnimation();

        if (m_IsCliclSystemButton)
        {
            m_CharacterViewSubMenuCtrl.OnSystemButtonHorizontalAnimation();
            m_CharacterViewPlayEmoteButtonCtrl.OnSystemButtonHorizontalAnimation();
        }
        else
        {
            m_CharacterViewSubMenuCtrl.HorizontalAnimation();
            m_CharacterViewPlayEmoteButtonCtrl.HorizontalAnimation();
        }
    }

    /// <summary>
    /// システムボタンを押下時
    /// </summary>
    /// <param name="is_click"></param>
    /// <param name="direction"></param>
    public void OnSystemButton(bool is_click, ScreenOrientation direction, Action call_back)
    {
        // Stored before the sub-menu moves, so later rotations pick the matching variant.
        m_IsCliclSystemButton = is_click;
        if (m_IsCliclSystemButton)
        {
            // Portrait maps to the left vertical layout and PortraitUpsideDown to the right one;
            // landscape or any other value uses the horizontal layout.
            if (direction == ScreenOrientation.Portrait)
            {
                m_CharacterViewSubMenuCtrl.OnSystemButtonLeftVerticalMove();
            }
            else if(direction == ScreenOrientation.PortraitUpsideDown)
            {
                m_CharacterViewSubMenuCtrl.OnSystemButtonRightVerticalMove();
            }
            else
            {
                m_CharacterViewSubMenuCtrl.OnSystemButtonHorizontalMove();
            }
            // A click fades the sub-menu out to 0; un-clicking fades it back in to 1 with the
            // matching non-system move.
            StartCoroutine(FadeTo(0f, call_back));
        }
        else
        {
            if (direction == ScreenOrientation.Portrait)
            {
                m_CharacterViewSubMenuCtrl.LeftVerticalMove();
            }
            else if (direction == ScreenOrientation.PortraitUpsideDown)
            {
                m_CharacterViewSubMenuCtrl.RightVerticalMove();
            }
            else
            {
                m_CharacterViewSubMenuCtrl.HorizontalMove();
            }
            StartCoroutine(FadeTo(1f, call_back));
        }
    }

	/// <summary>
	/// Coroutine that steps alpha linearly once per frame, then sets the exact target and runs the
	/// callback.
	/// </summary>
	private IEnumerator FadeTo(float alpha, Action call_back)
	{
		// The step is the alpha gap divided by 15; e.g. from 1 to 0 it is (0 - 1) / 15 ≈ -0.067
		// per frame.
		float speed = (alpha - m_CharacterViewSubMenuCtrl.GetAlpha()) / (ACTION_SPEED / 4f);
		float current_alpha = m_CharacterViewSubMenuCtrl.GetAlpha() + speed;

		// Loops while alpha is strictly inside (0, 1), one step per frame; from 1 toward 0 that is
		// about 14 frames. If the start already equals a target of 0 or 1, the step is 0, the loop
		// is skipped and the callback runs at once.
		while (current_alpha > 0f && current_alpha < 1f)
		{
			m_CharacterViewSubMenuCtrl.SetAlpha(current_alpha);
			current_alpha += speed;

			yield return null;
		}
		// Setting the exact target removes accumulated float drift; call_back is then invoked and
		// must not be null.
		m_CharacterViewSubMenuCtrl.SetAlpha(alpha);
		call_back();

		yield break;
	}

	/// <summary>
	/// ボイス再生ボタンのタイトルを設定
	/// </summary>
	/// <param name="count"></param>
	/// <param name="max"></param>
	public void SetPlayVoiceButtonTitle(int count, int max)
    {
        // count and max are passed, in that order, to the format string loaded in Start.
        m_PlayVoiceButtonCtrl.SetTitle(string.Format(m_CurrentAndMaxNum, count, max));
    }

    /// <summary>
    /// 表情ボタンの画像とタイトルを設定
    /// </summary>
    /// <param name="emoteType"></param>
    /// <param name="typeCount"></param>
    public void SetFaceButtonImageAndTitle(int emoteType, int typeCount)
    {
        // An out-of-range index or a null slot is logged and the previous sprite stays, yet the
        // face image is still shown below.
        if (emoteType < m_FaceButtonSprites.Length)
        {
            Sprite sprite = m_FaceButtonSprites[emoteType];
            if (sprite == null)
            {
                m_BaseDebug.LogErrorFormat("表情のカラム、もしくはSpriteがおかしいです。 emote_type = {0}", emoteType);
            }
            else
            {
                m_FaceImage.sprite = sprite;
            }
        }
        else
        {
            m_BaseDebug.LogErrorFormat("emote_typeがおかしいです。 emote_type = {0}", emoteType);
        }
        m_FaceImage.gameObject.SetActive(true);
        m_FaceDefaultImage.gameObject.SetActive(false);

        // A zero count clears the title instead of showing "0".
        if (typeCount != 0)
            m_FaceButtonCtrl.SetTitle(typeCount.ToString());
        else
            m_FaceButtonCtrl.SetTitle(string.Empty);
    }
    
    /// <summary>
    /// 表情ボタンのデフォルトのときの表示
    /// </summary>
    public void ShowFaceDefaultImage()
    {
        m_FaceImage.gameObject.SetActive(false);
        m_FaceButtonCtrl.SetTitle(string.Empty);
        m_FaceDefaultImage.gameObject.SetActive(true);
    }

    /// <summary>
    /// アニメーションボタンのタイトルを設定
    /// </summary>
    /// <param name="count"></param>
    /// <param name="max"></param>
    public void SetAnimationButtonTitle(int count, int max)
    {
        // Showing a count hides the default image; ShowAnimationDefaultImage reverses this.
        m_AnimationButtonCtrl.SetTitle(string.Format(m_CurrentAndMaxNum, count, max));
        m_AnimationDefaultImage.gameObject.SetActive(false);
    }

    /// <summary>
    /// アニメーションボタンのデフォルトのときの表示
    /// </summary>
    public void ShowAnimationDefaultImage()
    {
        m_AnimationButtonCtrl.SetTitle(string.Empty);
        m_AnimationDefaultImage.gameObject.SetActive(true);
    }
    
    /// <summary>
    /// 着替えしている時の服の色で画像の色を変更する
    /// </summary>
    /// <param name="color"></param>
    public void SetColorImage(Color32 color)
    {
        // The same tint goes on the face image and both default images; button titles are left as
        // they are.
        m_FaceImage.color = color;
        m_FaceDefaultImage.color = color;
        m_AnimationDefaultImage.color = color;
    }
}
