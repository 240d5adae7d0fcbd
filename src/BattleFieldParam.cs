/*
 * Stage field settings plus a color fade for the background graphics. A fade starts from the
 * current color and Update steps it each frame using Time.deltaTime. SetDefault and ResetDefault
 * keep a stack of owners whose color functions give the color to return to. The most recent owner
 * wins, and the base color is used once no owners remain. Shader type and time scale are only
 * stored here.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ステージのフィールド（背景）の設定と色・シェーダー・時間の変化。ステージのルートに置く。
/// </summary>
public class BattleFieldParam : MonoBehaviour
{
	/// <summary>移動範囲（x, z, 幅, 奥行き）</summary>
	public Rect MoveArea;
	/// <summary>プレイヤーの開始位置</summary>
	public Vector3[] StartPos = new Vector3[0];
	/// <summary>色を変える背景</summary>
	public UnityEngine.UI.Graphic[] m_ColorTargets = new UnityEngine.UI.Graphic[0];
	/// <summary>フィールドイベントで表示するもの</summary>
	public GameObject[] m_EventObjects = new GameObject[0];
	public Color m_BaseColor = Color.white;

	public float TimeScale { get; private set; }
	public BattleDefine.SHADER_TYPE ShaderType { get; private set; }
	public Color CurrentColor { get; private set; }

	private Color m_FromColor;
	private Color m_ToColor;
	private float m_FadeTime;
	private float m_FadeTimeMax;
	/// <summary>
	/// Owners in the order of their last SetDefault; the last entry supplies the default color.
	/// </summary>
	private List<KeyValuePair<BattleCharacterBase, Func<Color>>> m_DefaultOwners = new List<KeyValuePair<BattleCharacterBase, Func<Color>>>();

	void Awake()
	{
		TimeScale = 1f;
		CurrentColor = m_BaseColor;
		m_ToColor = m_BaseColor;
	}

	public void SetShader(BattleDefine.SHADER_TYPE type)
	{
		ShaderType = type;
	}

	public void SetTimeScale(float timeScale)
	{
		TimeScale = timeScale;
	}

	/// <summary>持ち主が変えている間の基準色</summary>
	public void SetDefault(BattleCharacterBase owner, Func<Color> getColor, Color color, float time)
	{
		// Registering an owner again moves it to the end instead of adding a duplicate.
		m_DefaultOwners.RemoveAll(x => x.Key == owner);
		m_DefaultOwners.Add(new KeyValuePair<BattleCharacterBase, Func<Color>>(owner, getColor));
		// Fades to the color given now; getColor is read only later, by FadeDefault.
		Fade(color, time);
	}

	public void ResetDefault(BattleCharacterBase owner, float time)
	{
		// Entries with a null owner are purged as well.
		m_DefaultOwners.RemoveAll(x => x.Key == owner || x.Key == null);
		FadeDefault(time);
	}

	public void Fade(Color color, float time)
	{
		// Starting from CurrentColor lets a new fade interrupt one in progress without a visible
		// jump.
		m_FromColor = CurrentColor;
		m_ToColor = color;
		m_FadeTimeMax = time;
		m_FadeTime = 0f;
		// With no duration the color is set at once. m_FadeTime is then not below m_FadeTimeMax,
		// so Update does no fading.
		if (time <= 0f)
		{
			SetColor(color);
		}
	}

	public void FadeDefault(float time)
	{
		Color color = m_DefaultOwners.Count > 0 ? m_DefaultOwners[m_DefaultOwners.Count - 1].Value() : m_BaseColor;
		Fade(color, time);
	}

	public void RunEvent(BattleEffectData data)
	{
		for (int i = 0; i < m_EventObjects.Length; ++i)
		{
			if (m_EventObjects[i] != null)
			{
				m_EventObjects[i].SetActive(true);
			}
		}
	}

	void Update()
	{
		if (m_FadeTime < m_FadeTimeMax)
		{
			m_FadeTime += Time.deltaTime;
			// Clamp01 makes the final step land on the target. In a 2 s fade, 0.5 s in gives a
			// rate of 0.25, and a frame that overshoots the end still gives 1.
			SetColor(Color.Lerp(m_FromColor, m_ToColor, Mathf.Clamp01(m_FadeTime / m_FadeTimeMax)));
		}
	}

	private void SetColor(Color color)
	{
		CurrentColor = color;
		for (int i = 0; i < m_ColorTargets.Length; ++i)
		{
			if (m_ColorTargets[i] != null)
			{
				m_ColorTargets[i].color = color;
			}
		}
	}
}
