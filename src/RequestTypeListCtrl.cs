/*
 * Builds and animates a list of request-type buttons. MakeRq, OpenRq and CloseRq only set flags.
 * Update acts on them once the Animator settles in a loop state, or once the type images have
 * finished loading. LoadTypeImage must run first, because Make looks up each button's texture in
 * m_TypeImages by request type id. Each button's slide controller, when present, is collected so
 * that opening and closing can set up and start all slides together.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;

public class RequestTypeListCtrl : MonoBehaviour
{
	[SerializeField]
	public RectTransform m_ContentRoot;

	[SerializeField]
	public GameObject m_RequestTypeObject;

	List<RequestTypeCtrl>	m_RequestTypeCtrls = new List<RequestTypeCtrl>();

	/// <summary>
	/// True only when every collected slide reports finished. With no slides it is true.
	/// </summary>
	public bool m_IsCompleteSlide
	{
		get
		{
			foreach( SlideContentCtrl content in m_SlideContents ) 
			{
				if( !content.IsFInish() ) return false;
			}
			return true;
		}
	}

	List<SlideContentCtrl>	m_SlideContents = new List<SlideContentCtrl>();

	Animator m_Animator;

	bool				m_OpenRq = false;
	bool				m_CloseRq = false;
	bool				m_MakeContentRq = false;	// コンテンツ生成
	bool				m_IsMakingContents = false;
	string				m_SelectedRequestTypeId;

	Action<string>		m_OnTypeClickCallback;

	/// <summary>
	/// Keyed by texture name, which Make looks up with request type ids, so each loaded texture's
	/// name must equal its type id.
	/// </summary>
	Dictionary<string,Texture2D> m_TypeImages = new Dictionary<string, Texture2D>();
	public bool m_IsLoadingTypeImages{ get; private set; }

	void Awake()
	{
		// アニメーター取得
		m_Animator = GetComponent<Animator>();
	}

	void AllDestroyGameObjectAndCtrl()
	{
		Clear();
		m_TypeImages.Clear();
		m_RequestTypeObject = null;
	}
	
	// 生成されたゲームオブジェクトを破棄
	void OnDestroy()
	{
		AllDestroyGameObjectAndCtrl();
	}

	public void SetTypeClickCallback( Action<string> typeClickCallback )
	{
		m_OnTypeClickCallback = typeClickCallback;
	}

	// クリア
	public void Clear()
	{
		// 削除
		for (int i = 0; i < m_RequestTypeCtrls.Count; i++)
		{
			GameObject.Destroy(m_RequestTypeCtrls[i].gameObject);
			m_RequestTypeCtrls[i] = null;
		}
		m_RequestTypeCtrls.Clear();
		m_SlideContents.Clear();
	}

	public void LoadTypeImage()
	{
		m_IsLoadingTypeImages = true;
		for( int i=0; i<request_type_mast_Proxy.m_request_type_mast_VOs.elements.Count; i++ )
		{
			ResourceUtil.LoadRequestTypeImageInList( request_type_mast_Proxy.m_request_type_mast_VOs.elements[i].request_type_id,
			                                        LoadCompleteCallback );
		}
	}

	void LoadCompleteCallback( Texture2D tex )
	{
		// Dictionary.Add throws ArgumentException if two loaded textures share a name.
		m_TypeImages.Add( tex.name, tex );

		// Loading ends when the image count reaches the master list length. For example, with 5
		// master types, loading ends on the fifth callback.
		if( m_TypeImages.Count == request_type_mast_Proxy.m_request_type_mast_VOs.elements.Count )
		{
			m_IsLoadingTypeImages = false;
		}
	}
	
	void Update()
	{
		// 開くリクエストと閉じ状態の場合オープン
		if (m_OpenRq && IsClose())
		{
			Open();
			m_OpenRq = false;
		}
		
		// 閉じるリクエストと開き状態の場合クローズ
		if (m_CloseRq && IsOpen())
		{
			Close();
			m_CloseRq = false;
		}

		// 生成リクエストと非ロード状態の場合コンテンツ生成
		if (m_MakeContentRq && !m_IsLoadingTypeImages )
		{
			LoadContentResource();
			m_MakeContentRq = false;
		}
		

	}

	// エリア生成リクエスト
	public void MakeRq( string areaId )
	{
		m_SelectedRequestTypeId = areaId;
		m_MakeContentRq = true;
	}

	public bool IsMakingContent()
	{
		// Reports the pending flag, which clears in the Update that handles it, not when the
		// buttons are built.
		return m_MakeContentRq;
	}

    // コンテンツリソースのロード
	void LoadContentResource()
	{
		// 生成リクエスト済みはスキップ
		if( m_IsMakingContents )	{		return;	}

		// マングレリソース
		if( m_RequestTypeObject == null )	{	return;	}

		// 領域生成
		Make();
	}

	// 生成
	public void Make()
	{
		// 一旦クリアする
		Clear();

		// マスターの領域
		for( int i=0; i<SVO.request_types.Count; i++ )
		{
			// リクエスト種別生成
			var requestType = GameObject.Instantiate( m_RequestTypeObject ) as GameObject;
			requestType.transform.SetParent( m_ContentRoot, false );
			var typeCtrl = requestType.GetComponent<RequestTypeCtrl>();
			// Buttons are numbered from 1. Each id must have an entry in m_TypeImages, or the
			// indexer throws KeyNotFoundException.
			typeCtrl.Make( i+1, SVO.request_types[i].request_type_id, 
			              m_TypeImages[SVO.request_types[i].request_type_id] );
			typeCtrl.SetOnTypeClickCallback( OnTypeClickCallback );
			m_RequestTypeCtrls.Add( typeCtrl );
			
			// スライドコンテンツの追加
			var slide = m_RequestTypeCtrls[i].m_SlideCtrl;
			if( slide != null )
			{
				m_SlideContents.Add( slide );
			}
		}
		m_IsMakingContents = true;
	}

	// Typeボタンクリックコールバック
	public void OnTypeClickCallback(string type_id)
	{
		m_SelectedRequestTypeId = type_id;
		// SetTypeClickCallback must have been called first, since invoking a null delegate throws
		// NullReferenceException.
		m_OnTypeClickCallback( m_SelectedRequestTypeId );
	}
	
	// 領域画面オープンリクエスト
	public void OpenRq()
	{
		m_OpenRq = true;
		// Clearing the opposite flag means that, of OpenRq and CloseRq, the one called last before
		// Update wins.
		m_CloseRq = false;
		
		// オープン時設定
		SlideInSetUp();
	}
	
	// アニメーションが画面を開いている状態か
	public bool IsOpen()
	{
		// Returns false during any layer 0 transition, so Update waits until the animator rests in
		// FrameInLoop.
		if (m_Animator.IsInTransition(0))
			return false;
		if( m_Animator.GetCurrentAnimatorStateInfo(0).IsName("FrameInLoop") )	{	return true;	}
		return false;
	}
	
	// 開く
	public void Open()
	{
		// Slides start in the same frame as the trigger, using the settings prepared earlier by
		// SlideInSetUp in OpenRq.
		m_Animator.SetTrigger("FrameIn");
		
		// スライド開始
		StartSlide();
	}
	
	// 領域画面クローズリクエスト
	public void CloseRq()
	{
		m_OpenRq = false;
		m_CloseRq = true;
		
		// クローズ時設定
		SlideOutSetUp();
	}
	
	// アニメーションが画面を閉じる状態か
	public bool IsClose()
	{
		// アニメーション遷移中は行わない
		if (m_Animator.IsInTransition(0))
			return false;
		if( m_Animator.GetCurrentAnimatorStateInfo(0).IsName("FrameOutLoop") )	{	return true;	}
		return false;
	}
	
	// アニメーションで画面を閉じる
	public void Close()
	{
		    m_Animator.SetTrigger("FrameOut");
		    
		    // スライド開始
		    StartSlide();
	}

	// スライド開始
	public void StartSlide()
	{
		// 管理下のスライドコンテンツの移動開始
		for( int i=0; i<m_SlideContents.Count; i++ )
		{
			m_SlideContents[i].OnStartSlide();
		}
	}

	// スライド時間をセット
	public void SetSlideTime( float a_Time )
	{
		// 管理下のスライドコンテンツの移動時間をセット
		for( int i=0; i<m_SlideContents.Count; i++ )
		{
			m_SlideContents[i].SetTime( a_Time );
		}
	}

	// スライドイン設定
	void SlideInSetUp()
	{
		// 管理下のスライドコンテンツの移動設定
		for( int i=0; i<m_SlideContents.Count; i++ )
		{
			// Each slide receives its position in the list.
			m_SlideContents[i].SlideInSetUp( i );
		}
	}

	// スライドアウト設定
	void SlideOutSetUp()
	{
		// 管理下のスライドコンテンツの移動設定
		for( int i=0; i<m_SlideContents.Count; i++ )
		{
			m_SlideContents[i].SlideOutSetUp( i );
		}
	}
}
