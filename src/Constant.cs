/// <summary>
/// The names of the API's request parameters and reply fields (Param) and of the values they take (Key).
/// </summary>
public static class Constant
{
	/// <summary>
	/// Each Param value is the exact key string used to read or write a field in a request or reply
	/// dictionary, so it must match the server's spelling character for character.
	/// </summary>
	public static class Param
	{
		/// <summary>
		/// These are const strings, so C# copies the value into every caller at compile time and a
		/// changed value takes effect only once those callers are rebuilt.
		/// </summary>
		public const string ACCESSORY_ID = "accessory_id";
		public const string BANNER_IMAGE_URL = "banner_image_url";
		public const string CHAPTER_ID = "chapter_id";
		public const string CLEAR_TIMES = "clear_times";
		public const string CNT_AFTER = "cnt_after";
		public const string CONSUME_ITEM_INFO = "consume_item_info";
		public const string DAILY_MISSION = "daily_mission";
		public const string DAILY_MISSION_ID = "daily_mission_id";
		/// <summary>
		/// DAILY_MISSION_ID and DAILY_MISSION_IDS are separate keys that differ only by the
		/// trailing s, so picking the wrong one reads a different field.
		/// </summary>
		public const string DAILY_MISSION_IDS = "daily_mission_ids";
		public const string DAILY_MISSION_REWARD = "daily_mission_reward";
		public const string DAILY_MISSION_TYPE = "daily_mission_type";
		public const string DATA = "data";
		public const string DIFICALITY = "dificality";
		public const string DROP_ID = "drop_id";
		public const string EXCHANGE = "exchange";
		public const string EXCHANGE_ID = "exchange_id";
		public const string GOODS_INFO = "goods_info";
		public const string GOODS_TYPE = "goods_type";
		public const string ITEM = "item";
		public const string ITEM_ID = "item_id";
		public const string NUM = "num";
		public const string QUEST = "quest";
		public const string QUEST_ID = "quest_id";
		public const string RARITY = "rarity";
		public const string RECEIVE_TIME = "receive_time";
		public const string REQUEST = "request";
		public const string REQUEST_ID = "request_id";
		public const string REQUEST_TYPE_ID = "request_type_id";
		public const string REWARD_ORDER = "reward_order";
		public const string REWARD_TYPE = "reward_type";
		public const string STOCK_NUM_PER_TERM = "stock_num_per_term";
		public const string TARGET_TIMES = "target_times";
		public const string TERM_RESET_TIME = "term_reset_time";
		public const string TERM_TIMES = "term_times";
		/// <summary>
		/// TO_TIME, VALIDATION_FROM_TIME and VALIDATION_TO_TIME are three distinct keys and cannot
		/// stand in for one another.
		/// </summary>
		public const string TO_TIME = "to_time";
		public const string VALIDATION_FROM_TIME = "validation_from_time";
		public const string VALIDATION_TO_TIME = "validation_to_time";
	}

	/// <summary>
	/// Key holds values that fields take, not field names, so these strings are compared against
	/// field contents rather than used as dictionary keys.
	/// </summary>
	public static class Key
	{
		/// <summary>
		/// ACCESSORY is the only Key value and is lower case like the Param names.
		/// </summary>
		public const string ACCESSORY = "accessory";
	}
}
