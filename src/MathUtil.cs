/// <summary>
/// Small arithmetic helpers of the out-game screens.
/// </summary>
public static class MathUtil
{
	/// <summary>
	/// Number of pages needed for count rows at perPage rows a page; an empty list still has one page.
	/// </summary>
	public static int GetPageNum(int count, int perPage)
	{
		if (count <= 0)
		{
			return 1;
		}
		return (count + perPage - 1) / perPage;
	}
}
