/// <summary>
/// Helpers for arrays.
/// </summary>
public static class ArrayExtension
{
	/// <summary>Fills every element with a new default instance.</summary>
	public static void SetDefault<T>(T[] array) where T : new()
	{
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = new T();
		}
	}
}
