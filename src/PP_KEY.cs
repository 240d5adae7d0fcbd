/// <summary>
/// PlayerPrefs のキー.
/// </summary>
public class PP_KEY
{
	public const string dispServerInfoELabel = "dispServerInfoELabel";	// サーバ情報表示(デバッグ)
}
