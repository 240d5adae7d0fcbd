/// <summary>
/// An event whose opening scene the player has not seen yet.
/// </summary>
public class UnReadOpeningEventData
{
	public string event_id;
	public string opening_scenario_id;
}
