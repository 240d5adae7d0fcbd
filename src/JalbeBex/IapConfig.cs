using System.Collections.Generic;

namespace JalbeBex
{
	/// <summary>
	/// The in-app product list read from Resources/iap (JSON).
	/// </summary>
	public class IapConfig
	{
		public List<Dictionary<string, object>> products;
		public string player_birthday;
	}
}
