/// <summary>
/// One banner of the my page: where it leads (a chapter, a gacha or a web page) and its image on the server.
/// </summary>
public class BannerData
{
	public int banner_id;
	public string banner_type;
	public string image_path;
	public string chapter_id;
	public string chapter_type;
	public int difficulty;
	public string gacha_control_id;
	public string server_url;
	public string url;
	public int priority;
	public long updateTime;
	public string fileName;
}
