/// <summary>
/// Salvage area row type; it adds no members to request_type_mast_VO.
/// </summary>
public class battle_salvage_area_mast_VO : request_type_mast_VO
{
}
