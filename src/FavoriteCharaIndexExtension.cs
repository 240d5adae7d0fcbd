/// <summary>
/// FavoriteCharaIndex helpers.
/// </summary>
public static class FavoriteCharaIndexExtension
{
	/// <summary>The kind of favorite a slot holds (EnumExtension.ToFavoriteType, as an extension).</summary>
	public static FavoriteType ToFavoriteType(this FavoriteCharaIndex index)
	{
		return EnumExtension.ToFavoriteType(index);
	}
}
