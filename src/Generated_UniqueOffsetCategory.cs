/// <summary>
/// Unique ids the client makes itself for things the server never numbered (the tutorial party's accessories); no
/// server id is negative.
/// </summary>
public enum Generated_UniqueOffsetCategory : long
{
	TUTORIAL = -1,
}
