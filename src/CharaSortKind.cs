/// <summary>
/// Sort kinds of a character list (CharaSortVO.m_SortKind): the kinds of CharaSortVO.eCharaSortKind, then the request
/// list's own order.
/// </summary>
public enum CharaSortKind
{
	LEVEL = CharaSortVO.eCharaSortKind.SORT_KIND_LEVEL,
	REQUEST_ORDER = CharaSortVO.eCharaSortKind.COUNT,
}
