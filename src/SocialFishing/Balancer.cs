using log4net;

namespace SocialFishing
{
	/// <summary>
	/// The server addresses the client talks to, one pool a kind of server, read from the
	/// "_Configs/server" settings: the game server at "host" and "port", the static file servers
	/// at "static_server" (the game server when absent).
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
			string playServer = s_playServerAddressOverride;
			if (playServer == null)
			{
				playServer = "http://" + config.GetValue("host") + ":" + config.GetValue("port");
			}
			string staticServer = config.GetValue("static_server");
			if (string.IsNullOrEmpty(staticServer))
			{
				staticServer = playServer;
			}
			LOG.Info("Game server: " + playServer + ", static files: " + staticServer);
			PlayServerPool = new ServerAddressPool(playServer);
			ApacheServerSSLPool = new ServerAddressPool(staticServer);
			AndroidApacheServerPool = new ServerAddressPool(staticServer);
		}
	}
}
