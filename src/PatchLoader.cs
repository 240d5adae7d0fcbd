/// <summary>
/// データパックの読み込み状態（PlayerPrefs の "BaseAssetZipStatus" に保存する）
/// </summary>
public class PatchLoader
{
	public enum DataLoaderStatus
	{
		READY,		// 読み込み前
	}
}
