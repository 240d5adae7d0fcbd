/// <summary>
/// Element helpers.
/// </summary>
public static class ElementExtension
{
	/// <summary>The favorite slot of the element's sub favorite (no element: the no-element slot).</summary>
	public static FavoriteCharaIndex ToFavoriteCharaIndex(this Element element)
	{
		switch (element)
		{
			case Element.JIN: return FavoriteCharaIndex.SUB_JIN;
			case Element.GI: return FavoriteCharaIndex.SUB_GI;
			case Element.REI: return FavoriteCharaIndex.SUB_REI;
			case Element.CHI: return FavoriteCharaIndex.SUB_CHI;
			case Element.SHIN: return FavoriteCharaIndex.SUB_SHIN;
		}
		return FavoriteCharaIndex.SUB_DEFAULT;
	}
}
