/*
 * Shows one user's card in the follow list. UpdateInfo fills the labels, starts loading the
 * favorite character's face image and points the card button at the user's id;
 * CharaImageLoadCompleteCallback then replaces the loading image with that face. SlideInRq and
 * SlideOutRq only set request flags, and Update fires the matching Animator trigger once the
 * animator has settled in the opposite loop state, so a request made mid-animation waits instead
 * of being dropped. A small extension lets a Text be shown or hidden through its GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using JalbeBex;

/// <summary>
/// Textの拡張拡張.
/// </summary>
public static class UITextExtension
{
	/// <summary>
	/// 表示非表示.
	/// </summary>
	/// <param name="text">Text.</param>
	/// <param name="activeFlag">アクティブフラグ</param>
	public static void SetActive(this Text text, bool activeFlag)
	{
		// Turns off the whole GameObject rather than the Text component, so any children of the
		// label are hidden with it.
		text.gameObject.SetActive(activeFlag);
	}
}

public class FollowContentCtrl : MonoBehaviour
{
	[SerializeField]
	private Animator m_Animator;
	[SerializeField]
	[Header("コンテントボタン")]
	private ButtonCtrl m_ContentButton;
	[SerializeField]
	[Header("愛刀巫剣の現在のレベル")]
	private Text m_CharaLv;
	[SerializeField]
	[Header("愛刀巫剣の画像")]
	private Image m_CharaImage;
	[SerializeField]
	[Header("ユーザー名")]
	private Text m_UserName;
	[SerializeField]
	[Header("ユーザーレベル")]
	private Text m_UserLv;
	[SerializeField]
	[Header("説明文")]
	private Text m_Explain;
	[SerializeField]
	[Header("最終ログイン日")]
	private Text m_LastLoginDay;
	[SerializeField]
	[Header("フォローの状態アイコンの画像/ 1:相互フォロー 2:フォロー 3:フォロワー 4:ブロック")]
	private Sprite[] m_FollowTypeSprite = new Sprite[8];
	[SerializeField]
	[Header("フォローの状態アイコン")]
	private Image m_FollowStateImage;
	[SerializeField]
	[Header("空白画像")]
	private Sprite m_SpacerSprite;
	[SerializeField]
	[Header("ロード中画像")]
	private Image m_LoadingImage;

	//ボタンのコールバック.
	private Action<long> m_OnContentClickCallback;


	/// <summary>
	/// Pending slide requests; each Rq method sets one and clears the other, and Update clears a
	/// flag only on the frame its trigger is sent.
	/// </summary>
	bool m_SlideInRq;
	bool m_SlideOutRq;

	private void Update()
	{
		// スライドインリクエスト.
		if( m_SlideInRq )
		{
			// The request stays set across frames until IsSlideOut reports the settled
			// SlideOutLoop state (or an inactive object), so calls made during a transition still
			// run later.
			if( IsSlideOut() == true )
			{
				SlideIn();
				m_SlideInRq = false;
			}
		}
		// スライドアウトリクエスト.
		if( m_SlideOutRq )
		{
			if( IsSlideIn() == true )
			{
				SlideOut();
				m_SlideOutRq = false;
			}
		}
	}

	/// <summary>
	/// 情報更新.
	/// </summary>
	/// <param name="type">フォローかフォロワーか.</param>
	/// <param name="followDataVO">ユーザー情報.</param>
	/// <param name="buttonCallback">ボタンのコールバック.</param>
	public void UpdateInfo( FollowUICtrl.FollowViewType type, FollowDataVO followDataVO, Action<long> buttonCallback )
	{
		// 愛刀巫剣の画像を表示していたら消す。(前のやつ)
		m_CharaImage.enabled = false;
		// The loading image stays visible until CharaImageLoadCompleteCallback swaps in the new
		// face sprite.
		m_LoadingImage.enabled = true;	//LoadingImageを表示する.

		// 愛刀巫剣の現在のレベル表示
		m_CharaLv.text = followDataVO.favorite_chara.level.ToString();

		// 愛刀巫剣の画像作成
		string charaid = followDataVO.favorite_chara.chara_id;
		// The chara id is used as the costume id too, unless costume_id passes the check below.
		string costumeid = followDataVO.favorite_chara.chara_id;
		if( StringExtension.IsNullOrNullStringOrEmpty(followDataVO.favorite_chara.costume_id) == false )
		{
			costumeid = followDataVO.favorite_chara.costume_id;	// コスチュームタイプ.
		}
		// 愛刀巫剣の画像読み込み
		ResourceUtil.LoadCharaFaceImage( charaid, costumeid, CharaImageLoadCompleteCallback );

		// ユーザー情報
		m_UserName.text = followDataVO.user_name;			// ユーザー名
		m_UserLv.text = followDataVO.rank.ToString();		// ユーザーレベル
		// 説明文
		m_Explain.text = followDataVO.user_profile;

		// 最終ログイン時間
		DateTime spNow = TimeUtil.GetNowDateTimeForSv();
		// Server time minus the last login (Unix time converted to local time) gives the elapsed
		// span shown, e.g. a login 3 hours before now yields a 3-hour TimeSpan.
		DateTime spLogin = TimeUtil.UnixTimeToDateTime( followDataVO.last_login_dt ).ToLocalTime();
		TimeSpan dif = spNow - spLogin;
		m_LastLoginDay.text = TimeUtil.GetLoginTimeString( dif );

		//フォローの状態アイコンを適切にする.
		m_FollowStateImage.sprite = m_FollowTypeSprite[ (int)followDataVO.GetFollowType() ];

		//コンテントクリックコールバック更新.
		m_OnContentClickCallback = buttonCallback;
		// The callback field is read at click time, so a null buttonCallback makes clicks do
		// nothing, and the id reported is the one from this call's followDataVO.
		m_ContentButton.SetOnPointerClickCallback( () =>
		{
			if( m_OnContentClickCallback != null )
			{
				m_OnContentClickCallback( followDataVO.user_id );
			}
		}, null );

		ScenarioTranslator.Me.TranslateGameObject( this.gameObject );
	}


	/// <summary>
	/// 愛刀巫剣のサムネイル画像を表示完了コールバック.
	/// </summary>
	/// <param name="tex">画像.</param>
	private void CharaImageLoadCompleteCallback( Texture2D tex )
	{
		// Unity's overloaded null check also treats a destroyed Image as null, so a load that
		// finishes after the card is gone touches nothing.
		if( m_CharaImage != null )
		{
			// Takes a region the size of the Image's rect from the texture's bottom-left corner,
			// e.g. a 128x128 rect uses the lower-left 128x128 pixels; pivot (0, 0.5) is the
			// left-middle edge.
			m_CharaImage.sprite = Sprite.Create
			(
				tex,
				new Rect(0, 0, m_CharaImage.rectTransform.rect.width, m_CharaImage.rectTransform.rect.height),
				new Vector2(0.0f, 0.5f)
			);
			m_CharaImage.enabled = true;
			if( m_LoadingImage != null )
			{
				m_LoadingImage.enabled = false;
			}
		}
	}


	/// <summary>
	/// スライドインリクエスト.
	/// </summary>
	public void SlideInRq()
	{
		// Clearing the opposite flag means the most recent request wins.
		m_SlideInRq = true;
		m_SlideOutRq = false;
	}

	/// <summary>
	/// アニメーションをSlideInLoopにする（退場してないフォロー対策）
	/// </summary>
	public void SetAnimationToSlideInLoop()
	{
		// Jumps straight to SlideInLoop without a transition, and only from SlideOutLoop; any
		// other state is left as it is.
		if( m_Animator.GetCurrentAnimatorStateInfo(0).IsName("SlideOutLoop")==true )
		{
			m_Animator.Play("SlideInLoop");
		}
	}


	/// <summary>
	/// スライドインしている.
	/// </summary>
	/// <returns><c>true</c>, if slid in, <c>false</c> otherwise.</returns>
	public bool IsSlideIn()
	{
		// During a transition the card counts as neither in nor out, which keeps Update's request
		// pending.
		if( m_Animator.IsInTransition(0) == true )
		{
			return false;
		}
		if( m_Animator.GetCurrentAnimatorStateInfo(0).IsName("SlideInLoop")==true )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// SlideIn.
	/// </summary>
	public void SlideIn()
	{
		// Sets the trigger right away; SlideInRq is the call that waits for SlideOutLoop first.
		m_Animator.SetTrigger("SlideIn");
	}


	/// <summary>
	/// SlideOutリクエスト.
	/// </summary>
	public void SlideOutRq()
	{
		m_SlideInRq = false;
		m_SlideOutRq = true;
	}

	/// <summary>
	/// スライドアウトしている.
	/// </summary>
	/// <returns><c>true</c>, if slid out, <c>false</c> otherwise.</returns>
	public bool IsSlideOut()
	{
		if( m_Animator.IsInTransition(0) )
		{
			return false;
		}

		// 非表示にされていてもSlideOut状態と仮定して扱う.
		if( m_Animator.GetCurrentAnimatorStateInfo(0).IsName("SlideOutLoop") ||
			gameObject.activeSelf == false )
		{
			// An inactive GameObject counts as slid out even though its animator state is not
			// checked.
			return true;
		}
		return false;
	}

	/// <summary>
	/// SlideOut.
	/// </summary>
	public void SlideOut()
	{
		// Sets the trigger right away; SlideOutRq is the call that waits for SlideInLoop first.
		m_Animator.SetTrigger("SlideOut");
	}
}
