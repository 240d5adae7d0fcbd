using System;

namespace JalbeBex
{
	/// <summary>
	/// One entry of DorneRix.serverList: the API and CDN addresses of a region.
	/// The settings GAME_SERVER_URL and GAME_CDN_URL (environment) take the place of the addresses named in the list, so a run
	/// talks to the server on this machine; unset, the API is http://127.0.0.1:8080 and the CDN is the API address + "/cdn".
	/// </summary>
	public class SvrConfig
	{
		public const string SETTING_SERVER_URL = "GAME_SERVER_URL";
		public const string SETTING_CDN_URL = "GAME_CDN_URL";
		public const string LOOPBACK_URL = "http://127.0.0.1:8080";

		private string m_api;
		private string m_cdn;

		public string api
		{
			get { return Setting(SETTING_SERVER_URL) ?? LOOPBACK_URL; }
			set { m_api = value; }
		}

		public string cdn
		{
			get { return Setting(SETTING_CDN_URL) ?? (Setting(SETTING_SERVER_URL) ?? LOOPBACK_URL) + "/cdn"; }
			set { m_cdn = value; }
		}

		private static string Setting(string name)
		{
			string value = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(value) ? null : value.TrimEnd('/');
		}
	}

}
