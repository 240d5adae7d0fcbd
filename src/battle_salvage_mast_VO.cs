/// <summary>
/// Salvage row extending request_mast_VO with a name, a description, a difficulty and an area id.
/// </summary>
public class battle_salvage_mast_VO : request_mast_VO
{
	public string salvage_name;

	public string salvage_desc;

	public int difficulty;

	public string area_id;
}
