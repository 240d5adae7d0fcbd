/// <summary>
/// データパックのダウンロード（PlayerPrefs の OutGameConst.flag_IsDownloadAll に保存する）
/// </summary>
public class LoadDataPack
{
	public enum DataLoadFlag
	{
		NONE,		// まだダウンロードしていない
		MAIN,		// 必須の分をダウンロードした
		START,		// すべてダウンロードする
	}
}
