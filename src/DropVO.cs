/// <summary>
/// Drop V.O.
/// </summary>
public class DropVO
{
	/// <summary>
	/// Immutable once built; all values are set only through Init.
	/// </summary>
	private BoxRarity m_rarity;
	private string m_drop_token;
	private string m_chest_id;
	private string m_reward_id;
	private string m_reward_type;

	public DropVO( BoxRarity a_rarity, string a_drop_token, string a_chest_id, string a_reward_id, string a_reward_type )
	{
		Init( a_rarity, a_drop_token, a_chest_id, a_reward_id, a_reward_type );
	}

	/// <summary>
	/// Copies through the public getters. The reward_id has already been normalized, so Init yields
	/// the same value again.
	/// </summary>
	public DropVO( DropVO dropVo )
	{
		Init( dropVo.rarity, dropVo.drop_token, dropVo.chest_id, dropVo.reward_id, dropVo.reward_type );
	}

	/// <summary>
	/// Gets the rarity.
	/// </summary>
	/// <value>The rarity.</value>
	public BoxRarity rarity{ get { return m_rarity; } }

	/// <summary>
	/// Gets the name of the drop.
	/// </summary>
	/// <value>The name of the drop.</value>
	public string drop_token{ get { return m_drop_token; } }

	/// <summary>
	/// Gets the chest identifier.
	/// </summary>
	/// <value>The chest identifier.</value>
	public string chest_id{ get { return m_chest_id; } }

	/// <summary>
	/// Gets the reward identifier.
	/// </summary>
	/// <value>The reward identifier.</value>
	public string reward_id{ get { return m_reward_id; } }

	/// <summary>
	/// Gets the type of the reward.
	/// </summary>
	/// <value>The type of the reward.</value>
	public string reward_type{ get { return m_reward_type; } }

	/// <summary>
	/// Gets a flag? is the is gold.
	/// </summary>
	/// <value><c>true</c> if this instance is gold; otherwise, <c>false</c>.</value>
	public bool IsGold { get { return m_rarity > BoxRarity.NORMAL; } }

	/// <summary>
	/// Exactly one of IsGold and IsBronze is always true.
	/// </summary>
	public bool IsBronze { get { return !IsGold; } }

	void Init(BoxRarity a_rarity, string a_drop_token, string a_chest_id, string a_reward_id, string a_reward_type)
	{
		m_rarity = a_rarity;
		m_drop_token = a_drop_token;
		m_chest_id = a_chest_id;
		m_reward_id = a_reward_id;
		m_reward_type = a_reward_type;

		// サーバーはコインもアイテム扱いにしちゃったぽ( ゚Д゚ )
		if( m_reward_type == "gold_coin" )
		{
			m_reward_id = "gold_coin";
		}
		else if( m_reward_type == "copper_coin" )
		{
			m_reward_id = "copper_coin";
		}
		else if( m_reward_type == "silver_coin" )
		{
			m_reward_id = "silver_coin";
		}
		else if( m_reward_type == "soul" )
		{
			m_reward_id = "soul";
		}
	}
}
