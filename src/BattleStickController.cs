/*
 * Turns touch drags, arrow keys, joystick buttons and analog axes into one movement vector and
 * detects flicks from touch releases or key command patterns. Drag events place the on-screen
 * stick images and set InputVector. Update reads keys and axes only while no drag is shown.
 * Pointer down stores a start record per pointer, and pointer up tests that record to set
 * FlickVector and restart LastFlickTime. Update also advances every timer and feeds the vector to
 * BattleInputCommand, whose matched commands give flicks too.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// プレイヤー移動コントローラー
/// </summary>
public class BattleStickController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	/// <summary>
	/// The enabled state of center also marks an active drag. Update skips keyboard and axis
	/// reading while it is shown.
	/// </summary>
	[SerializeField] Image center;
	[SerializeField] Image fingerPos;
	[SerializeField] Image line;
	[SerializeField] Image arrow;
	/// <summary>
	/// Drag distance, in local units, at which InputVector reaches length 1.
	/// </summary>
	[SerializeField] float maxLength;				//移動の限界距離
	[SerializeField] float m_FlickTime;				//フリックと認識する時間
	[SerializeField] float m_FlickFrame;				//フリックと認識するフレーム
	[SerializeField] float m_FlickLength;				//フリックと認識する距離
	Vector2 m_StartLocalPos = Vector2.zero;			//押下時の座標
	Vector2 m_InputVector = Vector2.zero;			//入力のベクトル
	/// <summary>
	/// Two slots hold two pointers at once. A third press overwrites the slot next in turn, even if
	/// that pointer is still down.
	/// </summary>
	FlickData[] m_FlickData = new FlickData[2];		//フリック判定
	int m_FlickDataIndex;							//フリック判定
	bool m_JoyStickKey;								//キーによるスティック操作の場合はtrue
	bool m_IsPress;									//画面に触れているかどうか
	BattleInputCommand m_InputCommand;
	Image m_InputImage;
	RectTransform m_RectTransform;

	public Vector2 InputVector
	{
		get { return m_InputVector; }
	}

	/// <summary>
	/// Seconds since the last flick. Update counts it up each frame.
	/// </summary>
	public float LastFlickTime { get; set; }

	public bool IsPress
	{
		get { return m_IsPress; }
	}

	public float LastPressTime { get; set; }

	public Vector2 FlickVector { get; private set; }

	public bool IsEnable
	{
		get { return m_InputImage.enabled; }
	}

	void Awake()
	{
		center.enabled = false;
		if (fingerPos != null)
		{
			fingerPos.enabled = false;
		}
		line.enabled = false;
		arrow.enabled = false;
		// Large starting values keep the first frames from reading as a recent press or flick.
		LastPressTime = 999.0f;
		LastFlickTime = 999.0f;
		m_RectTransform = GetComponent<RectTransform>();
		m_InputImage = GetComponent<Image>();
		m_InputCommand = new BattleInputCommand();
		m_InputCommand.Init();
	}

	void Update()
	{
		if (SQ_BattleCtrl.Instance == null)
		{
			return;
		}
		// The timers advance before the pause check and use unscaled delta time, so they keep
		// counting while paused.
		LastFlickTime += SQ_BattleCtrl.Instance.GameDeltTimeNoScale;
		LastPressTime += SQ_BattleCtrl.Instance.GameDeltTimeNoScale;
		for (int i = 0; i < m_FlickData.Length; i++)
		{
			// Every slot counts up, used or not. OnPointerDown resets the slot it fills.
			m_FlickData[i].m_FlickTimeCount += SQ_BattleCtrl.Instance.GameDeltTimeNoScale;
			m_FlickData[i].m_FlickFrameCount++;
		}
		if (SQ_BattleCtrl.Instance.IsPause || SQ_BattleCtrl.Instance.IsEvent || !IsEnable)
		{
			return;
		}

		// old keeps last frame's key state, so commands are still checked on the frame the keys
		// are released.
		bool old = m_JoyStickKey;
		m_JoyStickKey = false;
		//フリックによる操作でないなら
		//十字キーの入力がある場合は上書きします
		if (!center.enabled)
		{
			m_InputVector = Vector2.zero;
			if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.JoystickButton4))
			{
				m_InputVector.y = 1.0f;	//真上
			}
			else if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.JoystickButton6))
			{
				m_InputVector.y = -1.0f;	//真下
			}

			if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.JoystickButton7))
			{
				m_InputVector.x = -1.0f;	//左
			}
			else if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.JoystickButton5))
			{
				m_InputVector.x = 1.0f;	//右
			}
			//キーごの上下左右が押されてなかったら、スティックの軸を調べます
			if (m_InputVector == Vector2.zero)
			{
				float inputX = Input.GetAxis("Horizontal");
				float inputY = Input.GetAxis("Vertical");
				// Dead zone: an axis value of 0.1 or less in magnitude counts as zero.
				if (Mathf.Abs(inputX) <= 0.1f) { inputX = 0; }
				if (Mathf.Abs(inputY) <= 0.1f) { inputY = 0; }
				if (inputX != 0 || inputY != 0)
				{
					m_InputVector.x = inputX;
					m_InputVector.y = inputY;
				}
			}
			// A diagonal such as (1,1) becomes about (0.707,0.707), so diagonals are not faster. A
			// zero vector stays zero.
			m_InputVector.Normalize();
			m_JoyStickKey = m_InputVector != Vector2.zero;
		}
		// The command buffer gets scaled Time.deltaTime, unlike the unscaled timers above.
		m_InputCommand.Update(m_InputVector, Time.deltaTime);
		if (m_JoyStickKey || old)
		{
			switch(m_InputCommand.CheckCommand())
			{
			case BattleInputCommand.COMMAND_ID.COMMAND_77:
			case BattleInputCommand.COMMAND_ID.COMMAND_99:
			case BattleInputCommand.COMMAND_ID.COMMAND_11:
			case BattleInputCommand.COMMAND_ID.COMMAND_33:
			case BattleInputCommand.COMMAND_ID.COMMAND_88:
			case BattleInputCommand.COMMAND_ID.COMMAND_22:
			case BattleInputCommand.COMMAND_ID.COMMAND_44:
			case BattleInputCommand.COMMAND_ID.COMMAND_66:
				// A matched command gives the same outputs as a touch flick: the current key
				// direction and a restarted LastFlickTime.
				m_InputCommand.ResetInputMax();
				FlickVector = m_InputVector.normalized;
				LastFlickTime = 0.0f;
				break;
			}
		}
	}

	public void SetEnable(bool enable)
	{
		m_InputImage.enabled = enable;
	}
	public void OnBeginDrag(PointerEventData e)
	{
		center.enabled = true;
		if (fingerPos != null)
		{
			fingerPos.enabled = true;
		}
		line.enabled = true;
		arrow.enabled = true;
		// The start point is taken in this rect's local space through the battle camera. OnDrag
		// runs at once, so the visuals and vector are set on the first frame.
		RectTransformUtility.ScreenPointToLocalPointInRectangle(m_RectTransform, e.position, SQ_BattleCtrl.Instance.BattleCamera.TargetCamera, out m_StartLocalPos);
		OnDrag(e);
	}

	public void OnDrag(PointerEventData e)
	{
		// If input is disabled mid-drag, the drag ends: the vector is cleared and the images are
		// hidden.
		if (!IsEnable)
		{
			OnEndDrag(e);
			return;
		}
		center.transform.localPosition		= m_StartLocalPos;
		line.transform.localPosition			= m_StartLocalPos;
		arrow.transform.localPosition			= m_StartLocalPos;
		Vector2 localPos;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(m_RectTransform, e.position, SQ_BattleCtrl.Instance.BattleCamera.TargetCamera, out localPos);
		if (fingerPos != null)
		{
			//指の位置
			fingerPos.transform.localPosition = localPos;
		}
		Vector2 diff = localPos - m_StartLocalPos;
		// The line stretches to the drag length. Its height stays at 68.
		line.rectTransform.sizeDelta			= new Vector2(diff.magnitude, 68);
		Vector3 prev;
		//回転角度
		prev = line.rectTransform.localEulerAngles;
		// Angle in degrees from the +x axis; for example, diff (0,10) gives 90.
		prev.z = (Mathf.Atan2(diff.y, diff.x) * 180f / 3.1415927f);
		line.rectTransform.localEulerAngles = prev;
		//回転角度
		prev = arrow.rectTransform.localEulerAngles;
		prev.z = (Mathf.Atan2(diff.y, diff.x) * 180f / 3.1415927f);
		arrow.rectTransform.localEulerAngles = prev;
		
		// With maxLength 100, a 50-unit drag gives length 0.5. A 150-unit drag is capped at 1.
		float crrScale = Mathf.Min(diff.magnitude / maxLength, 1.0f);
		m_InputVector = diff.normalized * crrScale;
	}
	public void OnEndDrag(PointerEventData e)
	{
		m_InputVector = Vector2.zero;
		center.enabled = false;
		if (fingerPos != null)
		{
			fingerPos.enabled = false;
		}
		line.enabled = false;
		arrow.enabled = false;
	}

	public void OnPointerDown(PointerEventData e)
	{
		m_IsPress = true;
		LastPressTime = 0.0f;
		Vector2 localPos;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(m_RectTransform, e.position, SQ_BattleCtrl.Instance.BattleCamera.TargetCamera, out localPos);
		m_FlickData[m_FlickDataIndex].m_PointerId = e.pointerId;
		m_FlickData[m_FlickDataIndex].m_FlickTimeCount = 0.0f;
		m_FlickData[m_FlickDataIndex].m_FlickFrameCount = 0;
		m_FlickData[m_FlickDataIndex].m_FlickStartLocalPos = localPos;
		// The index cycles 0, 1, 0, … across the two slots.
		m_FlickDataIndex++;
		if(m_FlickDataIndex >= m_FlickData.Length)
		{
			m_FlickDataIndex = 0;
		}
	}

	public void OnPointerUp(PointerEventData e)
	{
		m_IsPress = false;
		Vector2 localPos;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(m_RectTransform, e.position, SQ_BattleCtrl.Instance.BattleCamera.TargetCamera, out localPos);
		for (int i = 0; i < m_FlickData.Length; i++)
		{
			if (m_FlickData[i].m_PointerId != e.pointerId)
			{
				//押下時に保存されたポインターIDが指定されたポインターIDと異なる場合はスルー
				continue;
			}
			// Clearing the id stops a repeated release of the same pointer from matching again.
			m_FlickData[i].m_PointerId = -1;
			FlickData data = m_FlickData[i];
			//フリック時間未満、またはフリック最低フレーム数未満
			if (data.m_FlickTimeCount < m_FlickTime || data.m_FlickFrameCount < m_FlickFrame)
			{
				//離した時の位置と、開始時の位置の距離がフリックと認識する長さより大きければフリックとする
				if ((localPos - data.m_FlickStartLocalPos).sqrMagnitude > m_FlickLength * m_FlickLength)
				{
					FlickVector = (localPos - data.m_FlickStartLocalPos).normalized;
					LastFlickTime = 0.0f;
				}
			}
		}
	}

	/// <summary>
	/// A press record: which pointer, where it started, and time and frames held.
	/// </summary>
	struct FlickData
	{
		public int		m_PointerId;
		public Vector2	m_FlickStartLocalPos;
		public float	m_FlickTimeCount;
		public int		m_FlickFrameCount;
	}
}
