/*
 * Glass-break and slash screen effect. Init points the capture camera at a reduced-size render
 * texture shown by a RawImage. ResetBreak or ResetSlash then start a coroutine that freezes a
 * capture and builds polygons from templates set in the editor. In UPDATE mode, UpdateManual
 * rotates and moves each polygon and marks the mesh dirty, and ModifyMesh rebuilds the image mesh
 * from the polygons with fading alpha. When the end time is reached, the main camera's culling
 * mask is restored and the object turns itself off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// ブレイク(ガラス割り)演出用
/// </summary>
public class BattleUIScreenCaptureEffect : BaseMeshEffect
{
	/// <summary>
	/// 1頂点のパラメータ
	/// </summary>
	[System.Serializable]
	public struct MyUIVertex
	{
		public Vector3	position;

		[System.NonSerialized]
		public Vector2	uv0;

		public MyUIVertex Clone
		{
			get
			{
				return this;
			}
		}
	}

	/// <summary>
	/// 1ポリゴンのパラメータ
	/// </summary>
	[System.Serializable]
	public class MyPolygon
	{
		//頂点リスト
		public List<MyUIVertex>		vertexList;

		// 現在の回転値
		[System.NonSerialized]
		public Quaternion			rotation;

		public Vector3				vec;		// 割れて散っていくベクトル
		public Vector3				accele;		// 加速度

		/// <summary>
		/// Deep copy: the vertex list is rebuilt, so edits to a clone leave the template polygon
		/// unchanged.
		/// </summary>
		public MyPolygon Clone
		{
			get
			{
				MyPolygon polygon = new MyPolygon();

				polygon.vertexList = new List<MyUIVertex>();
				for( int i = 0; i < vertexList.Count; i++ )
				{
					polygon.vertexList.Add( vertexList[ i ].Clone );
				}

				polygon.rotation = rotation;
				polygon.vec = vec;
				polygon.accele = accele;

				return polygon;
			}
		}
	}

	//処理モード
	private enum MODE
	{
		NON = 0,		//停止中
		INIT_BREAK,		//初期化中（ブレイク処理）
		INIT_SLASH,		//初期化中（スラッハー処理）
		UPDATE,			//更新中
	};


	//現在の処理モード
	[SerializeField]
	private MODE		m_Mode;

	//現在経過しているモード時間
	private float		m_ModeTime;

	//終了までの時間
	private float		m_EndTime;

	//挙動させるイメージ部品オブジェクト
	[SerializeField]
	private RawImage	m_Image;

	//状態変化のないブレイク時のポリゴン
	[SerializeField]
	private List<MyPolygon>	m_BreakPoly;

	//割れて散っていくスラッハー時のポリゴン
	[SerializeField]
	private List<MyPolygon>	m_SlashPoly;

	//エディタで設定されたスラッハー時のポリゴンの元データ
	private List<MyPolygon>	m_SlashPolyOrigin;

	//スクリーンキャプチャー用レンダリングテクスチャ
	private RenderTexture	m_RenderTexture;

	//使用するポリゴン情報
	private List<MyPolygon>		m_Poly = new List<MyPolygon>();

	// 描画ブレンドモードごとのマテリアル
	[SerializeField]
	private Material[]			m_BlendMaterials;

	private RectTransform		m_RectTransform;

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		m_RectTransform = this.GetComponent<RectTransform>();

		RenderTextureFormat format = RenderTextureFormat.ARGBHalf;
		// Falls back to 32-bit ARGB where half-float ARGB render textures are not supported.
		if( !SystemInfo.SupportsRenderTextureFormat( RenderTextureFormat.ARGBHalf ) )
		{
			format = RenderTextureFormat.ARGB32;
		}

		// Half the screen size, capped at 1024 by 512; for example, 2436x1125 gives 1024x512 and
		// 1334x750 gives 667x375.
		m_RenderTexture = new RenderTexture( Mathf.Min( Screen.width / 2, 1024 ), Mathf.Min( Screen.height / 2, 512 ), 16, format );
		SQ_BattleCtrl.Instance.BattleCamera.ScreenCaptureCamera.targetTexture = m_RenderTexture;

		m_Image.texture = m_RenderTexture;
	}

	/// <summary>
	/// ブレイク（ガラス割り）の時のリセット処理
	/// </summary>
	/// <param name="endTime">終了時間</param>
	public void ResetBreak( float endTime )
	{
		this.gameObject.SetActive( true );

		m_EndTime = endTime;
		m_ModeTime = 0.0f;

		StartCoroutine( CoroutineBreak( MODE.INIT_BREAK, 0.0f, m_BreakPoly ) );
	}

	/// <summary>
	/// スラッハーの時のリセット処理
	/// </summary>
	/// <param name="endTime">終了時間</param>
	/// <param name="delayTime">スラッハーの攻撃が到達して破壊される瞬間までの時間</param>
	/// <param name="angle">中心線の角度</param>
	/// <param name="centerPos">座標</param>
	public void ResetSlash( float endTime, float delayTime, float angle, Vector3 centerPos )
	{
		this.gameObject.SetActive( true );

		m_EndTime = endTime;
		m_ModeTime = 0.0f;

		// The first call snapshots the serialized slash polygons; each later call restores
		// m_SlashPoly from that snapshot, so edits from earlier slashes do not pile up.
		if( m_SlashPolyOrigin == null )
		{
			m_SlashPolyOrigin = new List<MyPolygon>();
			for( int i = 0; i < m_SlashPoly.Count; i++ )
			{
				m_SlashPolyOrigin.Add( m_SlashPoly[ i ].Clone );
			}
		}
		for( int i = 0; i < m_SlashPolyOrigin.Count; i++ )
		{
			m_SlashPoly[ i ] = m_SlashPolyOrigin[ i ].Clone;
		}

		// 数値はエディタで白マス付近とかブレイク後の割れ線入射角に合わせてUV取得してます。
		ResetSlash( endTime, angle, centerPos, 0, 2 );
		ResetSlash( endTime, angle, centerPos, 0, 3 );
		ResetSlash( endTime, angle, centerPos, 1, 0 );
		ResetSlash( endTime, angle, centerPos, 1, 1 );

		// 割れた場所から散っていくベクトルを調整
		float speed = 0;
		// speed is 0, so both halves start still, and the serialized acceleration magnitude is
		// turned along the slash angle. Polygon 0 accelerates toward -(cos, sin) and polygon 1 the
		// opposite way.
		float accele = m_SlashPoly[ 0 ].accele.magnitude;
		m_SlashPoly[ 0 ].vec     = new Vector3( speed * Mathf.Cos( angle),  speed * Mathf.Sin( angle) );
		m_SlashPoly[ 0 ].accele = new Vector3( -accele * Mathf.Cos( angle), -accele * Mathf.Sin( angle) );

		m_SlashPoly[ 1 ].vec     = new Vector3( -speed * Mathf.Cos( angle), -speed * Mathf.Sin( angle) );
		m_SlashPoly[ 1 ].accele = new Vector3( accele * Mathf.Cos( angle),  accele * Mathf.Sin( angle) );

		// 座標の設定をしたら更新開始
		StartCoroutine( CoroutineBreak( MODE.INIT_SLASH, delayTime, m_SlashPoly ) );
	}

	/// <summary>
	/// スラッハーのリセット処理
	/// </summary>
	/// <param name="endTime">終了時間</param>
	/// <param name="angle">中心線の角度</param>
	/// <param name="centerOffset">座標</param>
	/// <param name="polyIndex">対象のポリゴンのインデックス</param>
	/// <param name="vertexIndex">対象ポリゴンの頂点のインデックス</param>
	private void ResetSlash( float endTime, float angle, Vector3 centerOffset,int polyIndex, int vertexIndex )
	{
		MyUIVertex v = m_SlashPoly[ polyIndex ].vertexList[ vertexIndex ];

		Vector3 pos = v.position;
		// Moves the vertex onto the line at the given angle in radians, then shifts it by
		// centerOffset, so the line passes through that point. For example, angle π/4 with x 100
		// gives y 100 before the offset.
		pos.y = Mathf.Tan( angle ) * ( v.position.x );
		pos += centerOffset;
		v.position = pos;

		// Written back because MyUIVertex is a struct and v is a copy.
		m_SlashPoly[ polyIndex ].vertexList[ vertexIndex ] = v;
	}

	/// <summary>
	/// ブレイクの実体
	/// </summary>
	/// <returns>The break.</returns>
	private IEnumerator CoroutineBreak( MODE mode, float delayTime, List<MyPolygon> basePoly )
	{
		m_Poly.Clear();
		m_Mode = mode;

		// The main camera renders only the UI layer while the capture runs, until UpdateManual
		// restores the mask.
		SQ_BattleCtrl.Instance.BattleCamera.TargetCamera.cullingMask = 1<<LayerMask.NameToLayer( "UI" );
		SQ_BattleCtrl.Instance.BattleCamera.ScreenCaptureCamera.gameObject.SetActive( true );

		// The image stays hidden for one frame, then is shown while the capture camera keeps
		// rendering for delayTime seconds.
		m_Image.enabled = false;
		m_Image.SetVerticesDirty();

		yield return null;

		m_Image.enabled = true;

		// 割れるエフェクトのタイミングに合わせて画面を描画する
		yield return new WaitForSeconds( delayTime );

		// Turning the capture camera off leaves its last frame in the render texture.
		SQ_BattleCtrl.Instance.BattleCamera.ScreenCaptureCamera.gameObject.SetActive( false );

		for( int i = 0; i < basePoly.Count; i++ )
		{
			m_Poly.Add( basePoly[ i ].Clone );

			MyPolygon poly = m_Poly[ i ];

			for( int j = 0; j < poly.vertexList.Count; j++ )
			{
				MyUIVertex v = poly.vertexList[ j ];
				// Templates are laid out for 1334x750 and scaled to the current rect. UV maps the
				// centred position into the range 0..1; for example, x 667 on a 1334-wide rect
				// gives u 1.
				v.position = new Vector3(
					v.position.x * m_RectTransform.rect.width / 1334.0f,
					v.position.y * m_RectTransform.rect.height / 750.0f,
					v.position.z
					);
				v.uv0 = new Vector2( ( v.position.x + m_RectTransform.rect.width / 2.0f ) / m_RectTransform.rect.width, ( v.position.y + m_RectTransform.rect.height / 2.0f ) / m_RectTransform.rect.height );
				poly.vertexList[ j ] = v;
			}

			if( mode == MODE.INIT_BREAK )
			{
				// Break pieces get a random tilt on each axis from the integer range -5 to 4
				// degrees; slash pieces do not rotate.
				poly.rotation = Quaternion.Euler( new Vector3( UnityEngine.Random.Range( -5, 5 ), UnityEngine.Random.Range( -5, 5 ), UnityEngine.Random.Range( -5, 5 ) ) );
			}
			else
			{
				poly.rotation = Quaternion.identity;
			}
		}

		// The polygons are ready only now; until then m_Poly is empty and ModifyMesh adds no
		// vertices.
		m_Mode = MODE.UPDATE;
	}

	/// <summary>
	/// 更新で使用するポリゴン情報に移動ベクトルを設定する
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="speed">Speed.</param>
	public void AddPolySpeed( int index, Vector3 speed )
	{
		// Valid only after the coroutine has filled m_Poly; the index follows the template order.
		m_Poly[ index ].vec = speed;
	}

	/// <summary>
	/// ポリゴンをアニメさせて表示し終わったらスクリーンキャプチャー用ポリゴンを削除する
	/// </summary>
	private void Update()
	{
		UpdateManual( Time.smoothDeltaTime );
	}

	public void UpdateManual( float deltTime)
	{
		if( m_Mode == MODE.UPDATE )
		{
			m_ModeTime += deltTime;

			if( m_ModeTime >= m_EndTime )
			{
				SQ_BattleCtrl.Instance.BattleCamera.TargetCamera.cullingMask = -1;
				this.gameObject.SetActive( false );
				m_Mode = MODE.NON;
			}
			else
			{
				for( int i = 0; i < m_Poly.Count; i++ )
				{
					MyPolygon poly = m_Poly[ i ];

					// The rotation pivot is the average of the polygon's vertices.
					Vector3 center = Vector3.zero;
					for( int j = 0; j < poly.vertexList.Count; j++ )
					{
						center += poly.vertexList[ j ].position;
					}
					center /= poly.vertexList.Count;

					for( int j = 0; j < poly.vertexList.Count; j++ )
					{
						MyUIVertex v = poly.vertexList[ j ];

						// Lerp clamps its factor at 1, so at 30 fps or slower the full stored
						// rotation is applied every frame, and less at higher frame rates.
						Quaternion q = Quaternion.Lerp( Quaternion.identity, poly.rotation, deltTime * 30.0f );
						//回転ベクトルを加算
						Vector3 vec = v.position - center;
						v.position = center + q * vec;
						//移動ベクトルを加算
						v.position += poly.vec * deltTime;

						poly.vertexList[ j ] = v;
					}

					// Acceleration is added to the velocity after the move, so a change shows from
					// the next frame.
					poly.vec += poly.accele * deltTime;
				}

				m_Image.SetVerticesDirty();
			}
		}
	}


	/// <summary>
	/// イメージの頂点を変更する
	/// </summary>
	/// <param name="helper">Helper.</param>
	public override void ModifyMesh( VertexHelper helper )
	{
		if( m_Mode == MODE.NON )
		{
			return;
		}

		int count = 0;
		for( int i = 0; i < m_Poly.Count; i++ )
		{
			MyPolygon poly = m_Poly[ i ];

			int start = count;
			for( int j = 0; j < poly.vertexList.Count; j++ )
			{
				MyUIVertex v = poly.vertexList[ j ];

				UIVertex uiv;

				uiv = new UIVertex();
				uiv.position = v.position;
				uiv.color = Color.white;

				// Alpha falls as 1 minus the squared time ratio; at half the end time it is 255 x
				// 0.75, stored as 191.
				float ratio = m_ModeTime / m_EndTime;
				uiv.color.a = (byte)( 255 * ( 1 - ratio * ratio ) );
				uiv.uv0 = v.uv0;

				// Reuses existing vertex slots by index and appends any vertices past the current
				// count.
				if( count < helper.currentVertCount )
				{
					helper.SetUIVertex( uiv, count );
				}
				else
				{
					helper.AddVert( uiv );
				}
				count++;
			}

			// Fan triangulation from the polygon's first vertex; four vertices starting at 0 give
			// (0,1,2) and (0,2,3).
			for( int j = 0; j + 2 < poly.vertexList.Count; j++ )
			{
				helper.AddTriangle( start, start + j + 1, start + j + 2 );
			}
		}
	}

	public void Blend( BattleDefine.BLEND type )
	{
		m_Image.material = m_BlendMaterials[ ( int )type ];
	}

	void OnDrawGizmosSelected()
	{
		// Draws an editor outline of each slash polygon, with the modulo joining the last vertex
		// back to the first.
		for( int i = 0; i < m_SlashPoly.Count; i++ )
		{
			MyPolygon poly = m_SlashPoly[ i ];
			for( int j = 0; j < poly.vertexList.Count; j++ )
			{
				MyUIVertex here = poly.vertexList[ j ];
				MyUIVertex next = poly.vertexList[ ( j + 1 ) % poly.vertexList.Count ];
				Vector3 hereWorld = transform.localToWorldMatrix.MultiplyPoint( here.position );
				Vector3 nextWorld = transform.localToWorldMatrix.MultiplyPoint( next.position );
				Gizmos.DrawLine( hereWorld, nextWorld );
			}
		}
	}
}
