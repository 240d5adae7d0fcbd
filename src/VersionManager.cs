/// <summary>
/// The app's version, as the server's app_version.required is compared with it (APIProxy) and as it is sent with each call.
/// </summary>
public static class VersionManager
{
	public const string version = "1.11.10";
}
