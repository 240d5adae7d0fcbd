/*
 * Shows a player's face icon with a rarity-based frame, a name narrowed when long, an HP gauge,
 * and a vibration whenever the player's damage-motion event fires. Init binds the first player and
 * adds the vibration component; Reset rebinds to another player and moves the event subscription
 * with it. Update picks between the normal and break icons each frame, preferring the form-change
 * set while that buff is active.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 顔
/// </summary>
public class BattleUICharacterFace : MonoBehaviour
{
	/// <summary>
	/// フレーム
	/// </summary>
	[SerializeField]
	public Image m_Frame;
	/// <summary>
	/// フレーム
	/// </summary>
	[SerializeField]
	public Sprite[] m_FrameSprites;
	/// <summary>
	/// アイコン
	/// </summary>
	[SerializeField]
	public Image m_Icon;
	/// <summary>
	/// フレーム
	/// </summary>
	[SerializeField]
	public Image m_FrameParts;
	/// <summary>
	/// フレーム
	/// </summary>
	[SerializeField]
	public Sprite[] m_FramePartsSprites;
	/// <summary>
	/// Hpゲージ
	/// </summary>
	[SerializeField]
	public BattleUICharacterHp m_HpGauge;
	/// <summary>
	/// キャラクター名
	/// </summary>
	[SerializeField]
	public Text m_CharacterName;
	/// <summary>
	/// キャラクター名が６文字以上の場合の横幅の大きさ
	/// </summary>
	[SerializeField]
	public float m_CharacterNameScaleXMin;
	/// <summary>
	/// キャラクター名の初期化時の横幅
	/// </summary>
	[SerializeField]
	public float m_CharacterNameScaleXMax;

	/// <summary>
	/// プレイヤー
	/// </summary>
	BattlePlayer m_Player;

	/// <summary>
	/// バイブレーション
	/// </summary>
	BattleVib m_BattleVib;

	/// <summary>
	/// フォント上部の余白デフォルト値
	/// </summary>
	float m_DefaultCharacterNameBaseHeight;

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(BattlePlayer player)
	{
		m_Player = player;
		m_Icon.enabled = true;
		m_Icon.sprite = player.CutInParam.m_CharacterIcon;
		m_HpGauge.Init(player);
		// This subscription drives the vibration; Reset moves it so only the current player shakes
		// this face.
		m_Player.OnDamageMotionEvent += OnPlayerDamage;

		// Each Init call adds another BattleVib component to this object.
		m_BattleVib = gameObject.AddComponent<BattleVib>();
		m_BattleVib.IsAutoUpdate = true;

		ResetFrame();
		ResetName();
	}

	/// <summary>
	/// リセットする
	/// </summary>
	/// <param name="player">プレイヤー</param>
	public void Reset(BattlePlayer player)
	{
		// Needs a prior Init, since the old player is dereferenced to unsubscribe.
		m_Player.OnDamageMotionEvent -= OnPlayerDamage;
		player.OnDamageMotionEvent += OnPlayerDamage;
		m_Player = player;
		m_Icon.sprite = player.CutInParam.m_CharacterIcon;
		ResetFrame();
		ResetName();
		m_HpGauge.Reset(player);
	}

	/// <summary>
	/// フレームをリセットする
	/// </summary>
	public void ResetFrame()
	{
		if (m_Frame == null)
		{
			return;
		}
		// Index 0 of both sprite arrays is used for rarity 30u and index 1 for every other rarity,
		// so each array needs two entries.
		if (m_Player.CharacterVo.m_chara_mast_VO.rarity == 30u)
		{
			m_Frame.sprite = m_FrameSprites[0];
			m_FrameParts.sprite = m_FramePartsSprites[0];
		}
		else
		{
			m_Frame.sprite = m_FrameSprites[1];
			m_FrameParts.sprite = m_FramePartsSprites[1];
		}
	}

	/// <summary>
	/// 名前をリセットする
	/// </summary>
	public void ResetName()
	{
		if (m_CharacterName == null)
		{
			return;
		}
		m_CharacterName.text = m_Player.CharaName;
		int length = m_Player.CharaName.Length;
		// Names of five characters or fewer keep full scale; from six characters on, X is set to
		// m_CharacterNameScaleXMin.
		if (length < 6)
		{
			m_CharacterName.transform.localScale = Vector3.one;
		}
		else
		{
			m_CharacterName.transform.localScale = new Vector3(m_CharacterNameScaleXMin, 1);
		}
	}

	/// <summary>
	/// 開放
	/// </summary>
	void OnDestroy()
	{
		m_FrameSprites = null;
		m_FramePartsSprites = null;
	}

	/// <summary>
	/// アプデ
	/// </summary>
	public void Update()
	{
		if (!m_Player)
			return;

		// Damaged or pinched players show the break icon, all others the normal icon.
		if (m_Player.IsDamage || m_Player.IsPinch)
		{
			// The form-change set is used only while that buff is active and its cut-in data
			// exists; otherwise CutInParam is used.
			if(m_Player.Buff.IsBuff(BattleDefine.BUFF_ID.FORM_CHANGE) && m_Player.CutInParamFormChange !=null)
			{
				m_Icon.sprite = m_Player.CutInParamFormChange.m_CharacterBreakIcon;
				return;
			}
			
			m_Icon.sprite = m_Player.CutInParam.m_CharacterBreakIcon;
		}
		else
		{
			if(m_Player.Buff.IsBuff(BattleDefine.BUFF_ID.FORM_CHANGE)&& m_Player.CutInParamFormChange !=null)
			{
				m_Icon.sprite = m_Player.CutInParamFormChange.m_CharacterIcon;
				return;
			}
			m_Icon.sprite = m_Player.CutInParam.m_CharacterIcon;
		}
	}

	/// <summary>
	/// プレイヤーがダメージ
	/// </summary>
	/// <param name="player">プレイヤー</param>
	private void OnPlayerDamage(BattleCharacterBase player)
	{
		// Every damage motion restarts the vibration with these fixed parameters.
		m_BattleVib.SetVib(10, 0.6f);
	}
}
