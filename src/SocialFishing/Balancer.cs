using log4net;

namespace SocialFishing
{
	/// <summary>
	/// The server addresses the client talks to, one pool a kind of server, read from the
	/// "_Configs/server" settings: play_server_pool (the game server), apache_server_ssl_pool
	/// (static files) and android_apache_server_pool (scene bundles).
	/// </summary>
	public class Balancer
	{
		private static ILog LOG = LogManager.GetLogger(typeof(Balancer));
		private static Balancer s_instance = null;
		private static string s_playServerAddressOverride = null;

		public ServerAddressPool PlayServerPool { get; private set; }
		public ServerAddressPool ApacheServerSSLPool { get; private set; }
		public ServerAddressPool AndroidApacheServerPool { get; private set; }

		/// <summary>
		/// An address ("http://127.0.0.1:18080") used for the game server instead of the
		/// settings' one, e.g. a server a test started; null goes back to the settings.
		/// </summary>
		public static string PlayServerAddressOverride
		{
			get { return s_playServerAddressOverride; }
			set
			{
				s_playServerAddressOverride = value;
				s_instance = null;
			}
		}

		public static Balancer GetInstance()
		{
			if (s_instance == null)
			{
				s_instance = new Balancer();
			}
			return s_instance;
		}

		private Balancer()
		{
			IxleNor.ConfigReader config = new IxleNor.ConfigReader("_Configs/server");
			string playServers = s_playServerAddressOverride != null ? s_playServerAddressOverride : config.GetValue("play_server_pool");
			LOG.Info("Game servers: " + playServers);
			PlayServerPool = new ServerAddressPool(playServers);
			ApacheServerSSLPool = new ServerAddressPool(config.GetValue("apache_server_ssl_pool"));
			AndroidApacheServerPool = new ServerAddressPool(config.GetValue("android_apache_server_pool"));
		}
	}
}
