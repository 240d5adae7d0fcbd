using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class of shop top control.
/// </summary>
public class ShopTopCtrl : MonoBehaviour {
    /// <summary>
    /// The animator reference
    /// </summary>
	[SerializeField]
    private Animator                m_Animator;

	/// <summary>
	/// The slide.
	/// </summary>
	[SerializeField]
	private SlideContentCtrl[]		m_SlideContents;

    /// <summary>
    /// The item button control.
    /// </summary>
    [SerializeField]
    private ButtonCtrl              m_ItemButtonCtrl;
    /// <summary>
    /// The iap button control.
    /// </summary>
    [SerializeField]
    private ButtonCtrl              m_IapButtonCtrl;
    /// <summary>
    /// The exchange button control.
    /// </summary>
    [SerializeField]
    private ButtonCtrl              m_ExchangeButtonCtrl;
    /// <summary>
    /// The happy shop button ctrl.
    /// </summary>
    [SerializeField]
    private ButtonCtrl              m_HappyShopButtonCtrl;

    /// <summary>
    /// The happy shop banner.
    /// </summary>
    [SerializeField]
    private GameObject              m_HappyShopBanner;

    /// <summary>
    /// The image of happy shop banner.
    /// </summary>
    [SerializeField]
    private Image                   m_HappyShopBannerImage;

    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    private void OnDestroy()
    {
        // The banner image is destroyed through MemUtil with a ref, which allows the field to be
        // cleared, so setHappyShopBannerImage checks for null.
        MemUtil.SafeDestroyImage(ref this.m_HappyShopBannerImage);
    }   //OnDestroy()

    /// <summary>
    /// Init this instance.
    /// </summary>
    public void Init()
    {
        // The banner only shows when the shop sale-by-banner flag is set at Init time; changing
        // the flag later does not update it.
        m_HappyShopBanner.SetActive(SVO.m_IsShopSaleByBanner);
        JalbeBex.ScenarioTranslator.Me.TranslateGameObject(this.gameObject);
    }   //Init()

    /// <summary>
    /// Sets the callback item button.
    /// </summary>
    /// <param name="callback">Callback.</param>
    public void SetCallbackItemButton(Action callback)
    {
        m_ItemButtonCtrl.SetOnPointerClickCallback(callback);
    }   //SetCallbackItemButton()

    /// <summary>
    /// Sets the callback iap button.
    /// </summary>
    /// <param name="callback">Callback.</param>
    public void SetCallbackIapButton(Action callback)
    {
        m_IapButtonCtrl.SetOnPointerClickCallback(callback);
    }   //SetCallbackIapButton()

    /// <summary>
    /// Sets the callback exchange button.
    /// </summary>
    /// <param name="callback">Callback.</param>
    public void SetCallbackExchangeButton(Action callback)
    {
        m_ExchangeButtonCtrl.SetOnPointerClickCallback(callback);
    }   //SetCallbackExchangeButton()

    /// <summary>
    /// Sets the callback happy shop button.
    /// </summary>
    /// <param name="callback">Callback.</param>
    public void SetCallbackHappyShopButton(Action callback)
    {
        m_HappyShopButtonCtrl.SetOnPointerClickCallback(callback);
    }   //SetCallbackHappyShopButton()

    /// <summary>
    /// 終了してるかどうか.
    /// </summary>
    /// <returns><c>true</c>, if complete slide was ised, <c>false</c> otherwise.</returns>
	public bool IsCompleteSlide()
	{
		for( int i = 0; i < m_SlideContents.Length; ++i ) {
            // Inactive or disabled slide contents are skipped so they cannot keep the slide from
            // finishing; with none active the result is true.
            if( m_SlideContents[i].isActiveAndEnabled == false ) {
                continue;
            }   //if

            if( m_SlideContents[i].IsFInish() == false ) {
                return false;
			}	//if
		}	//for

		return true;
	}	//IsCompleteSlide()

	/// <summary>
	/// Determines whether this instance is open.
	/// </summary>
	/// <returns><c>true</c> if this instance is open; otherwise, <c>false</c>.</returns>
	public bool IsOpen()
	{
		if(m_Animator.IsInTransition(0)) {
			return false;
		}	//if

		if(m_Animator.GetCurrentAnimatorStateInfo(0).IsName("FrameInLoop")) {
			return true;
        }	//if

        return false;
	}	//IsOpen()

    /// <summary>
    /// Opens the rq.
    /// </summary>
	public void OpenRq()
	{
		// The animator trigger and the slide contents run side by side; callers wait on both
		// IsOpen and IsCompleteSlide.
		m_Animator.SetTrigger("FrameIn");

		// Setup must come before StartSlide so each content starts from the state it was given for
		// this direction.
		SlideInSetUp();
		StartSlide();
	}	//OpenRq()

    /// <summary>
    /// Closes the rq.
    /// </summary>
	public void CloseRq()
	{
		m_Animator.SetTrigger("FrameOut");

		SlideOutSetUp();
		StartSlide();
	}	//CloseRq()

    /// <summary>
    /// Determines whether this instance is close.
    /// </summary>
    /// <returns><c>true</c> if this instance is close; otherwise, <c>false</c>.</returns>
	public bool IsClose()
	{
		if(m_Animator.IsInTransition(0)) {
			return false;
		}	//if

		if(m_Animator.GetCurrentAnimatorStateInfo(0).IsName("FrameOutLoop")) {
			return true;
        }	//if

        return false;
	}   //IsClose()

    /// <summary>
    /// Sets the active.
    /// </summary>
    /// <param name="active">Flag for active.</param>
	public void SetActive(bool active)
	{
		this.gameObject.SetActive(active);
	}	//SetActive()

	/// <summary>
	/// Starts the slide.
	/// </summary>
	public void StartSlide()
	{
		for( int i = 0; i < m_SlideContents.Length; ++i ) {
			m_SlideContents[i].OnStartSlide();
		}	//for
	}	//StartSlide()

	/// <summary>
	/// Sets the time before slide.
	/// </summary>
	/// <param name="iTime">ITime.</param>
	public void SetTime( float iTime )
	{
		for( int i = 0; i < m_SlideContents.Length; ++i ) {
			m_SlideContents[i].SetTime( iTime );
		}	//for
	}	//SetTime()

	/// <summary>
	/// Slides the in set up.
	/// </summary>
	private void SlideInSetUp()
	{
		for( int i = 0; i < m_SlideContents.Length; ++i ) {
			// Each content gets its array index, so the order in the array sets each content's
			// order in the slide.
			m_SlideContents[i].SlideInSetUp( i );
		}	//for
	}	//SlideInSetUp()

	/// <summary>
	/// Slides the out set up.
	/// </summary>
	private void SlideOutSetUp()
	{
		for( int i = 0; i < m_SlideContents.Length; ++i ) {
			m_SlideContents[i].SlideOutSetUp( i );
		}	//for
	}	//SlideOutSetUp()

    /// <summary>
    /// ハピネスショップのバナー画像設定.
    /// </summary>
    /// <param name="sprite">Sprite.</param>
    public void setHappyShopBannerImage(Sprite sprite)
    {
        if( null != this.m_HappyShopBannerImage )
        {
            this.m_HappyShopBannerImage.sprite = sprite;
        }
    }
};	//ShopTopCtrl
