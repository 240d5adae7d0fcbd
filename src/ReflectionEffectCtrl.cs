/*
 * Slides a UI light image rightwards by adding the base tween's m_Value to its x each frame and
 * fading alpha with that value. Once x passes the parent's width times m_InterVal, the image jumps
 * two widths to the left of zero and the tween restarts, while looping stays enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReflectionEffectCtrl : TweenValue {
	/// <summary>
	/// 光移動時間
	/// </summary>
	[SerializeField]
	private float m_Speed = 120.0f;
	
	/// <summary>
	/// 光移動開始時間
	/// </summary>
	[SerializeField]
	private float m_UnderSpeed = 0.3f;

	/// <summary>
	/// 光移動時間
	/// </summary>
	[SerializeField]
	private float m_AnimationTime = 1.0f;

	/// <summary>
	/// 差分めに開始
	/// </summary>
	[SerializeField]
	private int m_InterVal = 20;

	/// <summary>
	/// 表示位置の設定に利用します
	/// </summary>
	private RectTransform m_RectTransform;

	/// <summary>
	/// シェイダー移動範囲
	/// </summary>
	private float m_Displacement;

	/// <summary>
	/// イージングの種類
	/// </summary>
	[SerializeField]
	private TweenEaseType m_TweenEaseType;
	
	private Image m_Image;

	private bool m_IsLoopEffect = true;

	private void Awake()
	{
		m_RectTransform = GetComponent<RectTransform>();
	}

	/// <summary>
	/// Call after Awake, which sets m_RectTransform, and before Start for the values to reach the
	/// first Run.
	/// </summary>
	public void Init( Vector2 a_pos , float a_Speed = 40f , float a_UnderSpeed = 1.0f , float a_AnimationTime = 3f , int a_InterVal = 3 )
	{
		m_RectTransform.anchoredPosition = a_pos;
		m_Speed = a_Speed;
		m_UnderSpeed = a_UnderSpeed;
		m_AnimationTime = a_AnimationTime;
		m_InterVal = a_InterVal;
	}

	private void Start()
	{
		m_Displacement = transform.parent.GetComponent<RectTransform>().sizeDelta.x;
		Run( m_UnderSpeed , m_Speed , m_AnimationTime , 0.0f , m_TweenEaseType , () =>
		{
		} );
		m_Image = GetComponent<Image>();
	}

	public void SetEffectLoopFlag( bool a_IsLoopEffect)
	{
		m_IsLoopEffect = a_IsLoopEffect;
	}

	private void Update() {
		Vector3 _myPos = transform.localPosition;
		transform.localPosition = new Vector3( _myPos.x + m_Value , _myPos.y , _myPos.z );
		// Alpha is 1% of the tween value, so an m_Value of 50 gives alpha 0.5.
		m_Image.color = new Color( 1f , 1f , 1f , 0.01f * m_Value );

		// With a parent width of 100 and an interval of 20, x is reset to -200 once it exceeds
		// 2000.
		if ( m_Displacement * m_InterVal < transform.localPosition.x && m_IsLoopEffect ) {
			transform.localPosition = new Vector3( m_Displacement * ( -2.0f ) , _myPos.y , _myPos.z );
			Run( m_UnderSpeed , m_Speed , m_AnimationTime , 0.0f , m_TweenEaseType , () =>
			{
			} );
		}
	}
}
