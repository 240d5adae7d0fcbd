/// <summary>
/// Carries a reset fee, current and maximum values for attack, defense, hp, speed, tech and luck,
/// and three append-action flags, all settable from outside. The constructor sets every number to
/// zero and every flag to false.
/// </summary>
public class CharaStatusReviseVO
{
	public CharaStatusReviseVO()
	{	
		this.reset_fee = 0;
		this.attack = 0;
		this.max_attack = 0;
		this.defense = 0;
		this.max_defense = 0;
		this.hp = 0;
		this.max_hp = 0;
		this.speed = 0;
		this.max_speed = 0;
		this.tech = 0;
		this.max_tech = 0;
		this.luck = 0;
		this.max_luck = 0;
		this.append_action_01 = false;
		this.append_action_02 = false;
		this.append_action_03 = false;
	}
	
	public int reset_fee { get; set; }
	
	public int attack { get; set; }
	
	public int max_attack { get; set; }
	
	public int defense { get; set; }
	
	public int max_defense { get; set; }
	
	public int hp { get; set; }
	
	public int max_hp { get; set; }
	
	public int speed { get; set; }
	
	public int max_speed { get; set; }
	
	public int tech { get; set; }
	
	public int max_tech { get; set; }
	
	public int luck { get; set; }
	
	public int max_luck { get; set; }
	
	public bool append_action_01 { get; set; }
	
	public bool append_action_02 { get; set; }
	
	public bool append_action_03 { get; set; }
}
