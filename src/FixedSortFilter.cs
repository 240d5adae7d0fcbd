/// <summary>
/// Holds a fixed element and type filter. Element MAX turns the element filter off, and a null or
/// empty type turns the type filter off; Clear and the constructor set both off.
/// </summary>
public class FixedSortFilter
{
	public FixedSortFilter()
	{
		Clear();
	}

	public CharaSortVO.eCharaSortElement element { get; set; }
	public bool isElementFirter {
		get {
			return (element != CharaSortVO.eCharaSortElement.MAX);
		}
	}
	public string type { get; set; }
	public bool isTypeFilter {
		get {
			return !StringExtension.IsNullOrNullStringOrEmpty( type );
		}
	}

	public void Clear()
	{
		element = CharaSortVO.eCharaSortElement.MAX;
		type = string.Empty;
	}
}
