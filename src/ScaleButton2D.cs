/*
 * Base button that scales up while pressed and tracks how long it has been held, the time since
 * the last press, and a rolling tap count. Pointer events, or a debug keyboard key together with
 * its mapped joystick button, drive OnPointerDown and OnPointerUp, and Update advances the timers
 * each frame. Taps are tallied in three buckets that roll over after more than 0.2 s and more than
 * 6 frames, so RepeatNum approximates recent taps. Update reads SQ_BattleCtrl.Instance without a
 * null check, so the battle controller must exist.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScaleButton2D : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	[SerializeField] private KeyCode m_DebugKeyBoard;
	private KeyCode m_JoystickKey;
    [SerializeField] private Image m_Grayout;
	private Vector3 m_DefaultScale;
	[SerializeField] private Vector2 m_PressScale = new Vector2(1.2f, 1.2f);

    private const float REPEAT_STEP_TIME = 0.2f;
	private const int REPEAT_STEP_FRAME = 6;
	
	private bool m_ButtonEnable = true;
    /// <summary>
    /// Starting at 999 makes the button read as not pressed for a long time.
    /// </summary>
    private float m_PressTime = 999;
    private float m_LastPressTime = 999;
	private int m_PressFrame = 0;

	private int[] m_RepeatNums = new int[3];
	private int m_RepeatNum;             // 直近の連打数
	private float m_RepeatTime;          // 集計枠の経過時間
	private int m_RepeatFrame = 0;       // 集計枠の経過フレーム数
	private int m_RepeatIndex = 0;       // 現在の集計枠の位置

	private bool m_IsPress = false;
	public float LastPressTime { get { return m_LastPressTime; } set { m_LastPressTime = value; } }
	
	// ボタンを操作可能にするか
	public bool ButtonEnable
	{
		get {
			return m_ButtonEnable;
		}
		protected set {
			m_ButtonEnable = value;
		}
	}

	// グレーアウトしているか
	public bool IsGray
	{
		get {
			if (m_Grayout == null) return false;
			return m_Grayout.gameObject.activeSelf;
		}
	}

    public float PressTime
    {
        get { return m_PressTime; }
    }

	public int RepeatNum { get { return m_RepeatNum; } }
	public bool IsPressNow { get { return m_PressFrame == 1; } }
	public bool IsPress { get { return m_PressFrame > 0; } }

	// Use this for initialization
	protected virtual void Awake()
	{
		m_DefaultScale = transform.localScale;

		// デバッグのキーが設定されていたら
		if (m_DebugKeyBoard != KeyCode.None)
		{
			// Only Z, X, C, V, A and S map to a joystick button; any other key leaves
			// m_JoystickKey at its default.
			if(m_DebugKeyBoard == KeyCode.Z)
			{
				m_JoystickKey = KeyCode.JoystickButton13;
			}
			else if(m_DebugKeyBoard == KeyCode.X)
			{
				m_JoystickKey = KeyCode.JoystickButton15;
			}
			else if(m_DebugKeyBoard == KeyCode.C)
			{
				m_JoystickKey = KeyCode.JoystickButton12;
			}
			else if(m_DebugKeyBoard == KeyCode.V)
			{
				m_JoystickKey = KeyCode.JoystickButton14;
			}
			else if(m_DebugKeyBoard == KeyCode.A)
			{
				m_JoystickKey = KeyCode.JoystickButton8;
			}
			else if(m_DebugKeyBoard == KeyCode.S)
			{
				m_JoystickKey = KeyCode.JoystickButton9;
			}
		}
	}

    private int m_KeyBoardPressCount = 0;

	// Update is called once per frame
	protected virtual void Update()
	{
		// デバッグキーボードのキー
		if (m_ButtonEnable && !SQ_BattleCtrl.Instance.IsPause && !SQ_BattleCtrl.Instance.IsEvent)
		{
			if (Input.GetKey(m_DebugKeyBoard) || Input.GetKey(m_JoystickKey))
			{
				// A held key gives one OnPointerDown on its first frame and one OnPointerUp on
				// release, just like a touch.
				if (m_KeyBoardPressCount == 0)
				{
					OnPointerDown(null);
				}

				m_KeyBoardPressCount += 1;
			}
			else
			{
				if (m_KeyBoardPressCount > 0)
				{
					OnPointerUp(null);
				}

				m_KeyBoardPressCount = 0;
			}
		}

		if (m_IsPress)
		{
			++m_PressFrame;
            // PressTime grows while held and resets to 0 once released. IsPressNow is true only on
            // the first Update after a press, when m_PressFrame becomes 1.
            m_PressTime += Time.smoothDeltaTime;
        }
        else
        {
			m_PressFrame = 0;
            m_PressTime = 0f;
		}
        m_LastPressTime += Time.smoothDeltaTime;

        m_RepeatTime += Time.smoothDeltaTime;
		m_RepeatFrame += 1;
		// Both limits must pass: at 60 fps the 0.2 s limit governs (about 12 frames), while at 20
		// fps the 7-frame minimum makes a bucket last about 0.35 s.
		if (m_RepeatTime > REPEAT_STEP_TIME && m_RepeatFrame > REPEAT_STEP_FRAME)
		{
			m_RepeatTime = 0;
			m_RepeatFrame = 0;

			++m_RepeatIndex;
			if (m_RepeatIndex > m_RepeatNums.Length - 1)
			{
				m_RepeatIndex = 0;
			}
			
			// Moving to the next bucket clears the oldest one before the sum is taken; for
			// example, buckets [2,1,0] at index 1 advance to index 2 and sum to 3, and the next
			// rollover clears index 0, leaving 1.
			m_RepeatNums[m_RepeatIndex] = 0;

		    m_RepeatNum = 0;
			for (int i = 0; i < m_RepeatNums.Length; ++i)
			{
				m_RepeatNum += m_RepeatNums[i];
			}
		}
	}

	//
	// マウス
	//
	public void OnPointerDown(PointerEventData e)
	{
		// A disabled button ignores presses, but OnPointerUp always restores the scale and the
		// pressed state.
		if (!ButtonEnable) return;
		transform.localScale = new Vector3(m_DefaultScale.x * m_PressScale.x, m_DefaultScale.y * m_PressScale.y, m_DefaultScale.z);

		m_IsPress = true;
        LastPressTime = 0;
		
		++m_RepeatNums[m_RepeatIndex];
		// Incremented directly so a tap shows at once, without waiting for the next bucket
		// rollover.
		++m_RepeatNum;
	}

	public void OnPointerUp(PointerEventData e)
	{
		transform.localScale = m_DefaultScale;
		m_IsPress = false;
	}

	// グレーアウトするか
	public void SetGrayout(bool flag)
	{
		// Graying out also disables the button; subclasses may still override ButtonEnable in
		// their own Update.
		ButtonEnable = !flag;
		if (m_Grayout != null) m_Grayout.gameObject.SetActive(flag);
	}

	// ボタン再度取得する為に実行
	public void ResetLastInput()
	{
        // RepeatNum is not cleared here; it falls to the new bucket sum at the next rollover.
        LastPressTime = 999;
		for (int i=0; i<m_RepeatNums.Length; ++i)
		{
			m_RepeatNums[i] = 0;
		}
	}
}
