/// <summary>
/// One ticker message of the my page: a notice ("info") or a player's achievement.
/// </summary>
public class MarqueeData
{
	public string marqueetype;
	public int marquee_id;
	public string achievement_id;
	public string message;
	public int priority;
}
