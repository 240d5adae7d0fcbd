// デイリーミッションの内容クリア状態：見た目も変わるので数値を一致させておきます
public enum eDailyMissionContentClearState : int {
	NOATTAIN = 0,	// 未達成
	ATTAINED,  //  達成
	RECEIVED,  //  受領
}

//DailyMissionのタイプ　DailyMissionのContent情報から
public enum eDailyMissionType : int {
	/// <summary>
	/// NONE is -1, so MAIN_QUEST is 0 and is also the default value, not NONE.
	/// </summary>
	NONE = -1,
	MAIN_QUEST,   //0 決戦	DailyMissionの消化を促す //RATE決戦もこっちになるので設定しない。
	ACC_LEVEL_UP, // 特訓　アガリートCPを貯めてもらうのが目的 //rate戦 
	REQUEST,      // 要求　かわいい。チャット時の話題になるのが目的　経験値を獲得に繋がる		//限定要求= EVENT_REQUEST 限定要求経験値を獲得に繋がる
	GIFTING,      // 贈り物　幸福度を上げ、交流を促すのが目的
	FREE_GACHA,   // 逢魔　チャレンジの頻度に影響
}

//タブ表記カテゴリ
public enum eDailyMission_TabCategory : int {
	DAILY_MISSION = 0,
	ACHIEVEMENT,
	EVENT_MISSION,
}
