/// <summary>
/// Box tiers run from NONE at 0 to GOLD at 3, and MAX follows at 4.
/// </summary>
public enum BoxRarity
{
    NONE = 0,
    NORMAL,
    SILVER,
    GOLD,
    MAX,
} ;
