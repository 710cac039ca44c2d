/*
 * Exposes the HTTP proxy settings from appSettings, read anew on each property access; a missing
 * key gives null, or false for UseProxy.
 */
using System.Configuration;

namespace WS2Client
{
	/// <summary>
	/// The HTTP proxy settings, read from the appSettings of App.config.
	/// </summary>
	static class ProxyConfiguration
	{
		/// <summary>
		/// Only the text true, in any letter case, turns the proxy on.
		/// </summary>
		public static bool UseProxy
		{
			get { return "true".Equals(ConfigurationManager.AppSettings["UseProxy"], System.StringComparison.OrdinalIgnoreCase); }
		}

		public static string Address { get { return ConfigurationManager.AppSettings["ProxyAddress"]; } }
		public static string Port { get { return ConfigurationManager.AppSettings["ProxyPort"]; } }
		public static string Username { get { return ConfigurationManager.AppSettings["ProxyUsername"]; } }
		public static string Password { get { return ConfigurationManager.AppSettings["ProxyPassword"]; } }
	}
}
