using System;
using System.Collections.Generic;

/// <summary>
/// A list of gifts (the present box or its history) with the total count of the list it came from.
/// </summary>
[Serializable]
public class PresentListVO
{
	public List<PresentVO> presents = new List<PresentVO>();
	public int total_count;
}
