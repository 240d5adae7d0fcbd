/// <summary>
/// FavoriteCharaIndex helpers.
/// </summary>
public static class FavoriteCharaIndexExtension
{
	/// <summary>The kind of favorite a slot holds: the main one, the no-element sub one, or an element's sub one.</summary>
	public static FavoriteType ToFavoriteType(this FavoriteCharaIndex index)
	{
		switch (index)
		{
			case FavoriteCharaIndex.MAIN:
				return FavoriteType.MAIN;
			case FavoriteCharaIndex.SUB_DEFAULT:
				return FavoriteType.SUB_DEFAULT;
			case FavoriteCharaIndex.SUB_JIN:
			case FavoriteCharaIndex.SUB_GI:
			case FavoriteCharaIndex.SUB_REI:
			case FavoriteCharaIndex.SUB_CHI:
			case FavoriteCharaIndex.SUB_SHIN:
				return FavoriteType.SUB_ELEMENT;
		}
		return FavoriteType.INVALID;
	}
}
