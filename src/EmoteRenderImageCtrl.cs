/*
 * Places, scales and shows a character emote on a canvas: a RawImage shows a texture, and pointer
 * input becomes callbacks. Init must run first, because it caches the Animator, RectTransform and
 * parent Canvas, fixes the default scale and builds the click and gaze rectangles from
 * SVO.on_view_chara. Open and close requests run at once through ForceOpen/ForceClose triggers
 * when SVO.m_EmoteStepUpdate is set. Otherwise they are queued, and Update fires them once the
 * Animator settles in the opposite loop state. A pointer release records which gaze region fills
 * the screen, and Update fires the zoom callback after a random 3–5 second dwell.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

/**
 * Emote をレンダーテクスチャに映して操作するクラス
 */
public partial class EmoteRenderImageCtrl : MonoBehaviour,IPointerClickHandler,IPointerUpHandler
{
    /**
     * 画像の範囲
     */
    [SerializeField]
    private RectTransform m_ImageRectTransform;

    /**
     * Emote 制御
     */
    [SerializeField]
    public  EmoteCtrl m_EmoteCtrl = null;
    /// <summary>
    /// Cached by Init; every method that touches these needs Init to have run first.
    /// </summary>
    private Animator m_Animator;
    private RectTransform m_rectTransform;
    private Canvas m_MainCanvas;
    public  Vector3 m_DefaultScale{get;private set;}                //拡大率の初期値
    /// <summary>
    /// Current uniform scale that Scaling adds to. SetScale and the tween methods overwrite it, so
    /// Scaling always continues from the last value set.
    /// </summary>
    private float m_Scale;                  //拡大率
    private RectTransform m_MainCanvasRect;

    /// <summary>
    ///  初めて現れる人用の座標
    /// </summary>
    public static Vector3 AT_CENTER_POSITION = new Vector3( 0   , -555.0f, 0 );     // 中央
    /// <summary>
    /// These are mutable static fields, so assigning one changes the value for every instance. Most
    /// callers pass them through SlidePosition, which adds the character's own offset.
    /// </summary>
    public static Vector3 AT_LEFT_POSITION   = new Vector3( -224, -555.0f, 0 );     // 左
    public static Vector3 AT_RIGHT_POSITION  = new Vector3( 224 , -555.0f, 0 );     // 右

    // エッジに隠れてる人
    public static Vector3 AT_RIGHT_EDGE_POSITION = new Vector3( 424, -555.0f, 0 );  // 右エッジ

    //キャラ画面に使う時用の座標
    public static Vector3 AT_CHARA_VIEW_VERTICAL_POSITION = new Vector3( 260, 0, 0);	    // キャラクター説明画面左
    public static Vector3 AT_CHARA_EQUIP_POSITION         = new Vector3( -370, -555, 0);	// 装備画面とか

    //固定座標
    public static Vector3 AT_ACCESSORY_LIST_POSITION      = new Vector3( -323,-555, 0);			    // アクセサリー一覧
    public static Vector3 AT_CHARA_REVISE_POSITION        = new Vector3( -420,-555, 0);                 // スキル強化
    public static Vector3 AT_REQUEST_POSITION             = new Vector3( -64 ,-280, 0);			        // ギルドクエスト
    public static Vector3 AT_MYPAGE_POSITION              = new Vector3( -165,-555, 0);			        // マイページ
    public static Vector3 AT_BURNISH_ZOOM_POSITION        = new Vector3( 0   ,-720, 0);			        // とぎとぎ限界突破より大きめから
    public static Vector3 AT_SHOP_POSITION                = new Vector3( -323,-555, 0);                 // ショップ

    // ファミーレクス交換所
    public static Vector3 AT_EXCHANGE_POSITION            = new Vector3( -341.4f,-611.5f, 0);              // 交換所

    // アーカイブキャラクター選択
    public static Vector3 AT_ARCHIVE_POSITION             = new Vector3( -390,-555, 0);                    // アーカイブキャラ選択　

	/// <summary>
	/// Emoteの向き
	/// </summary>
	public enum WindowDirection
	{
		Vertical_From_Orientation_Right,
		Vertical_From_Orientation_Left,
		Horizontal
	}
	/// <summary>
	/// Picks the minimum scale in Scaling, and whether Move clamps along the canvas height
	/// (Horizontal) or along its width.
	/// </summary>
	private WindowDirection m_WindowDirection = WindowDirection.Horizontal;
	public WindowDirection windowDirection
	{
		get
		{
			return m_WindowDirection;
		}
		set
		{
			m_WindowDirection = value;
		}
	}

	/// <summary>
	/// Used only when the canvas is Screen Space Overlay; in other render modes Move scales its
	/// input by 0.1 instead.
	/// </summary>
	[SerializeField]
	private float MOVE_POWER = 768;			//平行移動のパワー
	/// <summary>
	/// Negative, so a positive Scaling input shrinks the emote: m_Scale 2.5 with input 0.1 gives
	/// 2.5 + 0.1 * -2 = 2.3.
	/// </summary>
	[SerializeField]
	private float SCALE_POWER = -2f;		//拡大縮小のパワー
    [SerializeField]
    public const float SCALE_MAX = 4f;      //拡大率の上限値
    [SerializeField]
    public const float BURNISH_SCALE = 2.6f;//限界突破の時の拡大率
    /// <summary>
    /// Scaling uses 2 as the floor while Horizontal and VERTICAL_SCALE_MIN (1) for both vertical
    /// directions.
    /// </summary>
    [SerializeField]
    public const float HORIZONTAL_SCALE_MIN = 2f;   //横向きの時の拡大率の下限値

    [SerializeField]
    public const float VERTICAL_SCALE_MIN = 1f;     //縦向きの時の拡大率の下限値

    /// <summary>
    /// Rectangles in image-local coordinates, kept index for index with m_chara_touch_rect_mast_VOs
    /// so that OnPointerClick can read area_no by the same index.
    /// </summary>
    private List<Rect> m_ClickRects = new List<Rect>();
    /// <summary>
    /// -1 means no gaze region. IsOnViewZoomUpPoint stores i + 1, so any region stored here is 1 or
    /// more.
    /// </summary>
    private int m_GazingRectId = -1;
    private System.Action<int> m_ClickCallback;

    private float m_GazingTime = 0;
    /// <summary>
    /// Dwell threshold in seconds, drawn again in Update on every frame while nothing is gazed at.
    /// </summary>
    private float m_Const_Gazing_Time = 3.0f;
    private List<Rect> m_GazeRects = new List<Rect>();
    private System.Action<int> m_GazeCallback;

	/// <summary>
	/// Tween durations are Time.fixedDeltaTime times these values; with a fixedDeltaTime of 0.02, a
	/// move takes 1.2 s and a scale takes 0.24 s.
	/// </summary>
	public const float ROTATE_ANIMATION_SPEED = 60f;//回転のアニメーションスピード
	public const float SCALE_SPEED = 12f;			//拡大率のアニメーションスピード

	//キャラ画像の割合
	private const float WINDOW_SCALE_IN_CHARACTER_LARGE = 0.5f;// 大きい、通常時
	/// <summary>
	/// Move compares bounds against the screen extent times this value, then passes the same 0.6 as
	/// a literal to GetMaxMovePosition.
	/// </summary>
	private const float WINDOW_SCALE_IN_CHARACTER_SMALL = 0.6f;// 小さいとき


	private BaseDebug m_baseDebug = new BaseDebug();

    /// <summary>
    /// Only one request is pending at a time: OpenRq clears the close flag and CloseRq clears the
    /// open flag. Update clears a flag only once it has acted on it.
    /// </summary>
    private bool m_OpenRq;
    private bool m_CloseRq;

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init()
    {
        m_Animator = gameObject.GetComponent<Animator>();
        m_rectTransform = gameObject.GetComponent<RectTransform>();
        // Looked up only when still null, so later Init calls keep the first canvas found.
        if( m_MainCanvas == null )
        {
            m_MainCanvas = GetComponentInParent<Canvas>();
        }
        // The scale is applied before it is captured, so m_DefaultScale always equals
        // OutGameConst.normalEmoteScale. m_Scale takes the y component.
        m_rectTransform.localScale = OutGameConst.normalEmoteScale;
        m_MainCanvasRect = m_MainCanvas.GetComponent<RectTransform>();
        m_DefaultScale = m_rectTransform.localScale;
        m_Scale = m_DefaultScale.y;

        // Needs SVO.on_view_chara to be set already.
        InitDecisionRects();

        //レンダーテクスチャによる表示描画をとりやめ
        if ( !SVO.view_emote_by_render_rexture )
        {
            // Leaves the RawImage without a texture; a later SetTexture call still assigns one.
            m_ImageRectTransform.GetComponent<RawImage>().texture = null;
        }

        m_baseDebug.on = true;
    }

    /// <summary>
    /// Rebuilds both rectangle lists from the current character. Call it again after
    /// SVO.on_view_chara changes so that the indexes still match the master lists. Each area_rect
    /// is read as x, y, width, height and needs at least four entries.
    /// </summary>
    public void InitDecisionRects()
    {
        m_ClickRects.Clear();
        for( int i = 0; i < SVO.on_view_chara.m_chara_touch_rect_mast_VOs.Count; i++ )
        {
            m_ClickRects.Add( new Rect( SVO.on_view_chara.m_chara_touch_rect_mast_VOs[i].area_rect[0], SVO.on_view_chara.m_chara_touch_rect_mast_VOs[i].area_rect[1], SVO.on_view_chara.m_chara_touch_rect_mast_VOs[i].area_rect[2], SVO.on_view_chara.m_chara_touch_rect_mast_VOs[i].area_rect[3] ) );
        }

        m_GazeRects.Clear();
        for( int i = 0; i < SVO.on_view_chara.m_chara_zoom_rect_mast_VOs.Count; i++ )
        {
            m_GazeRects.Add( new Rect( SVO.on_view_chara.m_chara_zoom_rect_mast_VOs[i].area_rect[0], SVO.on_view_chara.m_chara_zoom_rect_mast_VOs[i].area_rect[1], SVO.on_view_chara.m_chara_zoom_rect_mast_VOs[i].area_rect[2], SVO.on_view_chara.m_chara_zoom_rect_mast_VOs[i].area_rect[3] ) );
        }
    }

    /// <summary>
    /// ゲームオブジェクトが削除された時
    /// </summary>
    private void OnDestroy()
    {
        if ( m_EmoteCtrl != null )
		{
			// Releases the PSB data held by the EmoteCtrl when this object goes away.
			m_EmoteCtrl.UnloadPSB();
		}
    }

    /// <summary>
    /// RawImageに与える texture2D（レンダリングイメージ）
    /// </summary>
    /// <param name="tex"></param>
    public void SetTexture( Texture tex )
    {
        // A null texture is ignored, so the current texture stays.
        if( tex == null )
        {
            return;
        }
        RawImage rawImg = m_ImageRectTransform.GetComponent<RawImage>();
        if( rawImg != null )
        {
            rawImg.texture = tex;
        }
    }

    /// <summary>
    /// 毎回呼ばれる奴
    /// </summary>
    private void Update()
    {
        // A request made during an Animator transition is retried every frame until IsClose or
        // IsOpen turns true.
        if ( m_OpenRq )
        {
            // 閉じていたら開く
            if ( IsClose() )
            {
                Open();
                m_OpenRq = false;
            }
        }

        if ( m_CloseRq )
        {
            // 開いていたら閉じる
            if ( IsOpen() )
            {
                Close();
                m_CloseRq = false;
            }
        }

        if ( m_GazingRectId >= 0 )
        {
            // If no gaze callback is set, the region id is kept and the timer goes on counting
            // past the threshold.
            if ( m_GazingTime >= m_Const_Gazing_Time )
            {
                // 一定時間凝視触ってたら
                if ( m_GazeCallback != null )
                {
                    m_GazeCallback( m_GazingRectId );
                    m_GazingRectId = -1;
                }
            }
            // After the callback clears the id, the next frame takes the else branch and resets
            // the timer.
            m_GazingTime += Time.deltaTime;
        }
        else
        {
            // Drawing the threshold every idle frame gives each new gaze a fresh 3 to 5 second
            // wait.
            m_Const_Gazing_Time = Random.Range( 3.0f, 5.0f );
            m_GazingTime = 0;
        }
    }

    /// <summary>
    /// 位置取得
    /// </summary>
    /// <returns></returns>
    public Vector3 GetPosition()
    {
        // Returns the anchored position with the slide offset still included: after SetPosition(p)
        // this returns p plus stare_position.
        return m_rectTransform.anchoredPosition;
    }

    /// <summary>
    /// 位置設定
    /// </summary>
    /// <param name="pos">位置</param>
    public void SetPosition( Vector3 pos )
    {
        //開始時にスライドさせる
        pos = SlidePosition(pos);
        m_rectTransform.anchoredPosition = pos;
    }

    /// <summary>
    /// Sets x and y to the value and z to 1.
    /// </summary>
    public void SetScale(float scale)
    {
        SetScale(new Vector3(scale, scale, 1f));
    }

    public void SetScale(Vector3 scale)
    {
        // Only x feeds m_Scale; the value is not clamped to the Scaling limits.
        m_Scale = scale.x;
        m_rectTransform.localScale = scale;
    }
    /// <summary>
    /// 回転角設定
    /// </summary>
    /// <param name="rotate">回転角</param>
    public void SetRotation(Vector3 rotate)
    {
        m_rectTransform.localRotation = Quaternion.Euler(rotate);
    }

    /// <summary>
    /// 画面中央へアニメーションさせる
    /// </summary>
    public void TweenCenterPosition()
    {
        // TransformPoint turns the canvas-local point into the world point that iTween.MoveTo
        // targets.
        Vector3 aposition = SlidePosition(AT_CENTER_POSITION);
        iTween.MoveTo( this.gameObject,m_MainCanvasRect.TransformPoint(aposition),Time.fixedDeltaTime * ROTATE_ANIMATION_SPEED );
        iTween.ScaleTo( this.gameObject, m_DefaultScale, Time.fixedDeltaTime * SCALE_SPEED );
        // m_Scale jumps to the default at once while ScaleTo is still animating, so a Scaling call
        // during the tween starts from the default.
        m_Scale = m_DefaultScale.x;
        m_GazingRectId = -1;
    }

    public void TweenVerticalLeftPosition()
    {
        // The vertical positions are used without SlidePosition.
        iTween.MoveTo( this.gameObject,m_MainCanvasRect.TransformPoint(AT_CHARA_VIEW_VERTICAL_POSITION),Time.fixedDeltaTime * ROTATE_ANIMATION_SPEED );
        iTween.ScaleTo( this.gameObject, m_DefaultScale, Time.fixedDeltaTime * SCALE_SPEED );
        m_Scale = m_DefaultScale.x;
        m_GazingRectId = -1;
    }

    public void TweenVerticalRightPosition()
    {
        // Mirrors the left-side point: (260, 0, 0) * -1 gives (-260, 0, 0).
        iTween.MoveTo( this.gameObject,m_MainCanvasRect.TransformPoint(AT_CHARA_VIEW_VERTICAL_POSITION*-1f),Time.fixedDeltaTime * ROTATE_ANIMATION_SPEED );
        iTween.ScaleTo( this.gameObject, m_DefaultScale, Time.fixedDeltaTime * SCALE_SPEED );
        m_Scale = m_DefaultScale.x;
        m_GazingRectId = -1;
    }

    /// <summary>
    /// 位置へアニメーションさせる
    /// </summary>
    /// <param name="position">位置</param>
    public void TweenPosition(Vector3 position)
    {
        // The two vertical view points skip the character offset. Vector3 == compares
        // approximately, so values close to them also skip it.
        if(position != AT_CHARA_VIEW_VERTICAL_POSITION && position != AT_CHARA_VIEW_VERTICAL_POSITION*-1f)
        {
            position = SlidePosition(position);
        }
        iTween.MoveTo( this.gameObject, m_MainCanvasRect.TransformPoint(position), Time.fixedDeltaTime * ROTATE_ANIMATION_SPEED );
        iTween.ScaleTo( this.gameObject, m_DefaultScale, Time.fixedDeltaTime * SCALE_SPEED );
        m_Scale = m_DefaultScale.x;
        m_GazingRectId = -1;
    }

    /// <summary>
    /// 回転角へアニメーションさせる
    /// </summary>
    /// <param name="rotation"></param>
    public void TweenRotation(Vector3 rotation)
    {
        // Unlike the move tweens, this leaves the scale and m_Scale unchanged.
        iTween.RotateTo(this.gameObject, rotation, Time.fixedDeltaTime * ROTATE_ANIMATION_SPEED);
        m_GazingRectId = -1;
    }
    /// <summary>
    /// アニメーションさせている Emote の動きを止める
    /// </summary>
    public void ResetTween()
    {
        // Stops every iTween on the object, leaving it at its mid-tween position and scale.
        // m_Scale may already hold the default set by the tween call.
        iTween.Stop( this.gameObject );
        m_GazingRectId = -1;
    }
	/// <summary>
	/// 回転値リセット
	/// </summary>
	public void ResetRotate()
	{
		// Reads the component directly, so it works before Init. Quaternion.Euler(Vector3.one) is
		// a rotation of one degree about each axis.
		gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(Vector3.one);
	}

    /// <summary>
    /// 動かす
    /// </summary>
    /// <param name="moveVector">position に足す値</param>
    public void Move(Vector2 moveVector)
    {
        Vector2 maxPosition = new Vector2();
        Vector2 minPosition = new Vector2();
        // Bounds come from GetMaxMinPosition in the other part of this partial class.
        GetMaxMinPosition(out minPosition, out maxPosition);
        float right = m_MainCanvasRect.rect.width * m_MainCanvasRect.localScale.x;
        float top   = m_MainCanvasRect.rect.height * m_MainCanvasRect.localScale.y;
        // In overlay mode the step is dropped whenever any of the four bound tests holds;
        // otherwise it falls through to Translate.
        if ( m_MainCanvas.renderMode == RenderMode.ScreenSpaceOverlay )
        {
            moveVector *= MOVE_POWER;
            moveVector.x = 0;	//Xには動かさない
            if ( maxPosition.x + moveVector.x >= 0 || minPosition.x + moveVector.x <= right ||
                 maxPosition.y + moveVector.y >= 0 || minPosition.y + moveVector.y <= top     )
            {
                return;
            }
        }
        else 
        {
            // Only vertical movement is kept in both modes.
            moveVector *= 0.1f;
            moveVector.x = 0;	//Xには動かさない
			float sceenSizy = top;
			// In the vertical layouts the x bounds are copied into y, and negated when
			// localRotation.z is positive, so one set of tests serves all directions.
			if ( m_WindowDirection != WindowDirection.Horizontal )
			{
				sceenSizy = right;
				maxPosition.y = maxPosition.x;
				minPosition.y = minPosition.x;
				//Quaternion の x, y, z, w
				//x の値をそのまま y にいれたと思って見てたらいいと思う
				if( m_rectTransform.localRotation.z > 0)
				{
					maxPosition.y = -maxPosition.x;
					minPosition.y = -minPosition.x;
				}
			} 
            //画像のサイズを超えてると制限しててエラー画面出そうだから一応入れといて
            if (maxPosition.y + moveVector.y >= -sceenSizy * 0.5f && moveVector.y > 0 ||
                minPosition.y + moveVector.y <=  sceenSizy * 0.5f && moveVector.y < 0 )
            {
                //最大値を指定してそれを超えるベクトル値が出たら動けない
				Vector3 positon = m_rectTransform.position;
				// Instead of stepping past the limit, Horizontal snaps to the clamped world y from
				// GetMaxMovePosition at half the screen.
				if( m_WindowDirection == WindowDirection.Horizontal )
				{
					positon.y = GetMaxMovePosition(moveVector.y,sceenSizy,0.5f);
					m_rectTransform.position = positon;
					return;
				}

				float maxMovePosY = moveVector.y;
				float windowScale = 0.5f;

				//キャラ単体画像全体を表示し続ける用、スケールは
				Vector3 imageSizy = m_ImageRectTransform.TransformVector(m_ImageRectTransform.sizeDelta.x, m_ImageRectTransform.sizeDelta.y, 0);
				if( m_rectTransform.localRotation.z > 0)//Horizontalフレームが回転してたら向きを反転する
				{
					maxMovePosY = maxMovePosY * -1;
				}

				// An image taller than the screen extent is pinned at the 0.5 edge; otherwise it
				// is pinned at the 0.6 edge only past that threshold, with the direction flipped.
				if( sceenSizy < Mathf.Abs(imageSizy.y) )
				{
					positon.x = GetMaxMovePosition( maxMovePosY, sceenSizy, windowScale );
					m_rectTransform.position = positon;
					return;
				}
				else if( maxPosition.y + moveVector.y <= -sceenSizy * WINDOW_SCALE_IN_CHARACTER_SMALL ||
					minPosition.y + moveVector.y >= sceenSizy * WINDOW_SCALE_IN_CHARACTER_SMALL )
				{
					maxMovePosY = maxMovePosY * -1;
					windowScale = 0.6f;

					positon.x = GetMaxMovePosition( maxMovePosY, sceenSizy, windowScale );
					m_rectTransform.position = positon;
					return;
				}
            }
        }
        // Translate works in local space by default. Only this path clears the gaze id; every
        // clamped or dropped move returns before it.
        m_rectTransform.Translate( new Vector3( moveVector.x, moveVector.y, 0 ) );
        m_GazingRectId = -1;
    }

	/// <summary>
	/// 画面上下を基準にキャラ画像の座標を計算
	/// </summary>
	/// <param name="direction">スライドする方向</param>
	/// <param name="sceenSize">スライドさせる画像のサイズ</param>
	/// <param name="windowScale">指定位置を何パーセントにするか</param>
	/// <returns></returns>
	private float GetMaxMovePosition(float direction,float sceenSize,float windowScale = 0.5f)
	{
		// The world y the image centre needs so that its edge meets windowScale of the screen, on
		// the side opposite the direction. Example: direction 5 makes sign -1; screen 1000, scale
		// 0.5 and half-height 300 give -500 + 300 = -200. Mathf.Sign(0) is 1, so zero behaves like
		// a positive direction.
		float sign = Mathf.Sign (direction) * -1;
		Vector3 imagePos = m_ImageRectTransform.TransformVector(m_ImageRectTransform.sizeDelta.x / 2, m_ImageRectTransform.sizeDelta.y / 2, 0);
		float value = sceenSize * windowScale * sign - Mathf.Abs(imagePos.y) * sign;
		return value;
	}

	/// <summary>
	/// 拡大縮小
	/// </summary>
	/// <param name="scale">拡大率</param>
	public void Scaling(float scale)
	{
		// The result is clamped to the minimum for the orientation and to SCALE_MAX; at either
		// limit localScale is set to that limit.
		m_Scale += scale * SCALE_POWER;
		// Example: Horizontal, m_Scale 2.1, input 0.1 gives 1.9, which is clamped to 2. The
		// clamped branches return without clearing m_GazingRectId.
		float min = HORIZONTAL_SCALE_MIN;
		if( m_WindowDirection != WindowDirection.Horizontal )
		{
			min = VERTICAL_SCALE_MIN;
		}
		if(m_Scale <= min)
		{
			m_Scale = min;
			m_rectTransform.localScale = new Vector3( m_Scale, m_Scale, 1 );
			return;
		}
		if(m_Scale >= SCALE_MAX)
		{
			m_Scale = SCALE_MAX;
			m_rectTransform.localScale = new Vector3( m_Scale, m_Scale, 1 );
			return;
		}
		Vector3 vScale = new Vector3( m_Scale, m_Scale, 1 );
        if ( m_MainCanvas.renderMode == RenderMode.ScreenSpaceOverlay )
        {
            Vector3 useCenter = m_ImageRectTransform.TransformPoint(m_ImageRectTransform.sizeDelta.x/2, m_ImageRectTransform.sizeDelta.y/2, 0);
            Rect scRect = new Rect( Vector2.zero, m_MainCanvasRect.rect.size*m_MainCanvasRect.localScale.x );
            if ( Vector2.Distance( scRect.center, useCenter ) >= scRect.width/2 )
            {
            }
        }
        else
        {
            Vector3 useCenter = m_ImageRectTransform.TransformPoint(m_ImageRectTransform.sizeDelta.x/2, m_ImageRectTransform.sizeDelta.y/2, 0);
            Vector3 viewPoint = Camera.main.WorldToViewportPoint(useCenter);
            if (   viewPoint.x >= 0 && viewPoint.x <= 1
                && viewPoint.y >= 0 && viewPoint.y <= 1)
            {
            }
        }
        m_rectTransform.localScale = vScale;
        m_GazingRectId = -1;
    }

    /// <summary>
    /// 視線触れてる？
    /// </summary>
    public void IsOnViewZoomUpPoint()
    {
        // Builds the screen rectangle in the same scaled units as the world points tested below.
        // In overlay mode it starts at zero; in other modes it starts at the canvas rect's min.
        float scaleRate = m_MainCanvasRect.localScale.x;
        Rect scRect;
        if ( m_MainCanvas.renderMode == RenderMode.ScreenSpaceOverlay )
        {
            //画面外に出ない用の実サイズ生成
            scRect = new Rect( Vector2.zero, m_MainCanvasRect.rect.size * scaleRate );
        }
        else 
        {
            scRect = new Rect( m_MainCanvasRect.rect.min * scaleRate,  m_MainCanvasRect.rect.size * scaleRate );
        }
        // A region qualifies only when all four corners lie off screen and its centre lies on
        // screen, that is, when it is zoomed in past the screen. The first such region wins.
        for ( int i = 0; i < m_GazeRects.Count; i++ )
        {
            if ( scRect.Contains( m_ImageRectTransform.TransformPoint(m_GazeRects[i].min.x, m_GazeRects[i].min.y, 0) ) ) { continue; }
            if ( scRect.Contains( m_ImageRectTransform.TransformPoint(m_GazeRects[i].max.x, m_GazeRects[i].max.y, 0) ) ) { continue; }
            if ( scRect.Contains( m_ImageRectTransform.TransformPoint(m_GazeRects[i].min.x, m_GazeRects[i].max.y, 0) ) ) { continue; }
            if ( scRect.Contains( m_ImageRectTransform.TransformPoint(m_GazeRects[i].max.x, m_GazeRects[i].min.y, 0) ) ) { continue; }
            //中心が入っていたら
            if ( scRect.Contains( m_ImageRectTransform.TransformPoint(m_GazeRects[i].center.x, m_GazeRects[i].center.y, 0) ) )
            {
                m_GazingRectId = i + 1;
                return;
            }
        }
        m_GazingRectId = -1;
    }

    /// <summary>
    /// 触って、離した瞬間
    /// </summary>
    /// <param name="e"></param>
    public void OnPointerClick( PointerEventData e )
    {
        Vector3 tc;
        if ( m_MainCanvas.renderMode == RenderMode.ScreenSpaceOverlay )
        {
            // In an overlay canvas, world space matches screen pixels, so the pointer position
            // converts to image-local space directly.
            tc = m_ImageRectTransform.InverseTransformPoint( (Vector3)e.position );
        }
        else
        {
            Vector2 tc2 = Vector2.zero;
            RectTransformUtility.ScreenPointToLocalPointInRectangle( m_ImageRectTransform, e.position, Camera.main, out tc2 );
            tc = new Vector3( tc2.x, tc2.y, 0 );
        }
        // Every other area is tested before area 0, so a point inside both area 0 and area 2
        // reports only area 2's area_no. A point only inside area 0 reports area 0. An empty list
        // does nothing.
        for ( int i = 0; i < m_ClickRects.Count; i++ )
        {
            //首元の判定
            if ( i == 0 )
            {
                for ( int k = 1; k < m_ClickRects.Count; k++ )
                {
                    if ( m_ClickRects[k].Contains( new Vector2( tc.x, tc.y ) ) )
                    {
                        if ( m_ClickCallback != null )
                        {
                            // area_no is read from the live master list by index, so the list must
                            // still be the one InitDecisionRects read.
                            m_ClickCallback( (int)SVO.on_view_chara.m_chara_touch_rect_mast_VOs[k].area_no );
                            m_GazingRectId = -1;
                            return;
                        }
                    }
                }
            }
            if ( m_ClickRects[i].Contains( new Vector2( tc.x, tc.y ) ) )
            {
                if ( m_ClickCallback != null )
                {
                    m_ClickCallback( (int)SVO.on_view_chara.m_chara_touch_rect_mast_VOs[i].area_no );
                    m_GazingRectId = -1;
                }
            }
        }
    }

    /// <summary>
    /// 離した時
    /// </summary>
    /// <param name="e"></param>
    public void OnPointerUp( PointerEventData e )
    {
        // Runs the gaze-region check on every pointer release.
        IsOnViewZoomUpPoint();
    }

    /// <summary>
    /// Emote 上を触ったときのコールバック
    /// </summary>
    /// <param name="callback">コールバック</param>
    public void SetClickCallback( System.Action<int> callback )
    {
        m_ClickCallback = callback;
    }

    /// <summary>
    /// Emote 上を長時間マウスプレス( or 視線 )したときのコールバック
    /// </summary>
    /// <param name="callback"></param>
    public void SetZoomUpCallback( System.Action<int> callback )
    {
        // The callback receives the 1-based region index i + 1, not an area_no.
        m_GazeCallback = callback;
    }

    public void OpenRq()
    {
        // The immediate path leaves the queued flags as they are, so a close queued earlier still
        // fires in Update.
        if ( SVO.m_EmoteStepUpdate )
        {
            if ( IsOpen() )
            {
                return;
            }
            m_EmoteCtrl.SetColor( Color.white );
            m_Animator.SetTrigger( "ForceOpen" );
            return;
        }

        m_OpenRq = true;
        m_CloseRq = false;
    }

    /// <summary>
    /// もう開いているかどうか
    /// </summary>
    /// <returns></returns>
    public bool IsOpen()
    {
        // Returns false during any layer-0 transition and in any state other than OpenLoop, so
        // intro states count as neither open nor closed.
        if ( m_Animator.IsInTransition( 0 ) == true )		// 対象アニメーション中は終わっていない
            return false;
        if ( m_Animator.GetCurrentAnimatorStateInfo(0).IsName("OpenLoop") == true )
            return true;
        return false;
    }

    /// <summary>
    /// 開く
    /// </summary>
    public void Open()
    {
        // The object is activated first so that its Animator can run the trigger.
        gameObject.SetActive( true );
        m_Animator.SetTrigger( "Open" );
    }



    public void CloseRq()
    {
        if ( SVO.m_EmoteStepUpdate )
        {
            if ( IsClose() )
            {
                return;
            }
            // Makes the emote transparent and stops the mouth before forcing the close.
            m_EmoteCtrl.SetColor( new Color(1,1,1,0) );
            m_EmoteCtrl.StopTalkAnimation();
            m_Animator.SetTrigger( "ForceClose" );
            return;
        }

        m_OpenRq = false;
        m_CloseRq = true;
    }

    /// <summary>
    /// もう閉じているかどうか
    /// </summary>
    /// <returns></returns>
    public bool IsClose()
    {
        // True only once layer 0 rests in CloseLoop with no transition running.
        if ( m_Animator.IsInTransition( 0 ) == true )		// 対象アニメーション中は終わっていない
            return false;
        if ( m_Animator.GetCurrentAnimatorStateInfo(0).IsName("CloseLoop") == true )
            return true;
        return false;
    }

    /// <summary>
    /// 閉じる
    /// </summary>
    public void Close()
    {
        // Only triggers the animation; the GameObject stays active.
        m_Animator.SetTrigger( "Close" );
    }

	public Vector3 SlidePosition(Vector3 position)
	{
		// Example: (-323, -555, 0) with a stare_position of (10, -20) gives (-313, -575, 0).
		// Without a master row the position comes back unchanged, and z is never changed.
		if (SVO.on_view_chara.m_chara_image_position_mast_VO != null)
		{
			position.x += SVO.on_view_chara.m_chara_image_position_mast_VO.stare_position[0];
			position.y += SVO.on_view_chara.m_chara_image_position_mast_VO.stare_position[1];
		}
		return position;
	}
}
