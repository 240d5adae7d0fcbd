/*
 * Shows the bound player's coin count, read as the summed COUNT_BUFF parameter of the player's
 * buffs. Init binds the player, resets the local transform and writes the starting count.
 * DisplayUpdate hides the object while the battle's current player is another one. It rewrites
 * text and colour only when the count differs from the last value shown, switching to the max
 * colour once the count reaches the summed COUNT_LIMIT_BUFF value.
 */
using UnityEngine;
using UnityEngine.UI;

/// -------------------------------------------------
/// 所持金表示UIコントローラー
/// -------------------------------------------------
public class BattleCoinUICtrl : BattleExtraUICtrl
{
	[SerializeField]
	private Image m_Icons;
    [SerializeField]
    private Text m_CoinCounter;

    [SerializeField]
    private Color m_TextNormalColor = Color.white;
    [SerializeField]
    private Color m_TextMaxColor = Color.yellow;

    /// <summary>
    /// Last count written to the text; DisplayUpdate compares against it so calls with an unchanged
    /// count skip the text and colour writes.
    /// </summary>
    private int m_PrevCoinsValue;

    private BattlePlayer m_Player;


    public override void Init(BattlePlayer a_player)
    {
        this.m_Player = a_player;

        this.m_CoinCounter.text = string.Empty;
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
        transform.localRotation = Quaternion.identity;

        if (m_Player.Buff != null)
		{
            // With no buff container the previous value is kept, which is 0 on a fresh component.
            this.m_PrevCoinsValue = (int)m_Player.Buff.GetBuffParamSum(BattleDefine.BUFF_ID.COUNT_BUFF);
        }
        this.m_CoinCounter.text = this.m_PrevCoinsValue.ToString();
	}


    public override void DisplayUpdate()
    {
        // Hidden for any player but the battle's current one, and shown again on the next call
        // where they match.
        if (SQ_BattleCtrl.Instance.Player != this.m_Player)
		{
            base.gameObject.SetActive(false);
            return;
        }
		else if (base.gameObject.activeInHierarchy == false)
		{
            base.gameObject.SetActive(true);
        }


        int coinsValue = 0;
        int coinsLimitValue = 0;
        if (this.m_Player.Buff != null)
		{
            coinsValue = (int)m_Player.Buff.GetBuffParamSum(BattleDefine.BUFF_ID.COUNT_BUFF);
            coinsLimitValue = (int)m_Player.Buff.GetBuffParamSum(BattleDefine.BUFF_ID.COUNT_LIMIT_BUFF);
        }
		// Colour is only re-evaluated here, so a limit change alone does not recolour the text.
		// Example: count 10 with limit 10 gives the max colour, and 9 with limit 10 the normal
		// one. With no buff container both values are 0, so the max colour is used.
		if (this.m_PrevCoinsValue != coinsValue)
		{
            this.m_PrevCoinsValue = coinsValue;
            this.m_CoinCounter.text = this.m_PrevCoinsValue.ToString();
			if (this.m_PrevCoinsValue >= coinsLimitValue)
			{
                this.m_CoinCounter.color = m_TextMaxColor;
            }
			else
			{
                this.m_CoinCounter.color = m_TextNormalColor;
            }
        }
    }
	
	void OnDestroy()
	{
		this.m_Icons.sprite = null;

		this.m_Icons = null;
		this.m_CoinCounter = null;
	}
}
