using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// バトルのチュートリアルの案内窓。案内役の顔と文、補足の画像と文を出し、
/// 指定の秒数がたつと閉じる（負の秒数なら Close まで開いたまま）
/// </summary>
public class TutorialGuideWindowCtrl : MonoBehaviour
{
	/// <summary>
	/// 案内役（m_CharaSprites の順）
	/// </summary>
	public enum Chara
	{
		C00010,
		C00570,
		C01630,
		C02350,
	}

	/// <summary>
	/// 補足の画像（m_AddImageSprites の順）
	/// </summary>
	public enum AddImage
	{
		None,
		AttackButton,
	}

	[SerializeField]
	private GameObject m_Window = null;
	[SerializeField]
	private Text m_Text = null;
	[SerializeField]
	private Image m_CharaImage = null;
	[SerializeField]
	private Sprite[] m_CharaSprites = null;
	[SerializeField]
	private GameObject m_AddObject = null;			// 補足の画像と文
	[SerializeField]
	private Image m_AddImage = null;
	[SerializeField]
	private Sprite[] m_AddImageSprites = null;
	[SerializeField]
	private Text m_AddText = null;

	private float m_AutoCloseTime = -1f;

	/// <summary>
	/// 開いているか
	/// </summary>
	public bool IsOpen
	{
		get { return m_Window != null ? m_Window.activeSelf : gameObject.activeSelf; }
	}

	/// <summary>
	/// 開く
	/// </summary>
	/// <param name="a_Text">案内の文</param>
	/// <param name="a_Chara">案内役</param>
	/// <param name="a_AddImage">補足の画像</param>
	/// <param name="a_AddText">補足の文（null なら補足なし）</param>
	/// <param name="a_AutoCloseTime">自動で閉じるまでの秒数（負なら閉じない）</param>
	public void Open(string a_Text, Chara a_Chara, AddImage a_AddImage, string a_AddText, float a_AutoCloseTime)
	{
		if (m_Text != null)
		{
			m_Text.text = a_Text;
		}
		if (m_CharaImage != null && m_CharaSprites != null && (int)a_Chara < m_CharaSprites.Length)
		{
			m_CharaImage.sprite = m_CharaSprites[(int)a_Chara];
		}
		bool isAdd = a_AddImage != AddImage.None || !string.IsNullOrEmpty(a_AddText);
		if (m_AddObject != null)
		{
			m_AddObject.SetActive(isAdd);
		}
		if (m_AddImage != null)
		{
			m_AddImage.gameObject.SetActive(a_AddImage != AddImage.None);
			if (m_AddImageSprites != null && (int)a_AddImage < m_AddImageSprites.Length)
			{
				m_AddImage.sprite = m_AddImageSprites[(int)a_AddImage];
			}
		}
		if (m_AddText != null)
		{
			m_AddText.text = a_AddText ?? string.Empty;
		}
		m_AutoCloseTime = a_AutoCloseTime;
		SetActive(true);
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	public void Close()
	{
		m_AutoCloseTime = -1f;
		SetActive(false);
	}

	private void Update()
	{
		if (m_AutoCloseTime < 0f || !IsOpen)
		{
			return;
		}
		m_AutoCloseTime -= Time.deltaTime;
		if (m_AutoCloseTime <= 0f)
		{
			Close();
		}
	}

	private void SetActive(bool a_Active)
	{
		if (m_Window != null)
		{
			m_Window.SetActive(a_Active);
		}
	}
}
