/// <summary>
/// What AccessoryPowerUpCheck answered for an accessory (kept on the AccessoryVO; no caller reads a field of it).
/// </summary>
public class AccessoryPowerUpCheckVO
{
}
