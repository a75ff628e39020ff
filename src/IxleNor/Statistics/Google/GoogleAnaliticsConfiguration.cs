/*
 * Lazily creates one shared configuration on the first GetInstance call, reading tracking ID,
 * protocol version and server URL from the "_Configs/google_stats" config. ClientId is not read
 * there and must be assigned before the first event is built.
 */
namespace IxleNor.Statistics.Google {
public class GoogleAnaliticsConfiguration
{
	public string ClientId { get; set; }
	
	public string TrackingId { 
		get; 
		private set;
	}
	
	public string ProtocolVersion { 
		get; 
		private set;
	}
	
	public string ServerUrl { 
		get; 
		set; 
	}
	
	private static GoogleAnaliticsConfiguration _instance;
	
	private GoogleAnaliticsConfiguration ()
	{
		ConfigReader reader = new ConfigReader("_Configs/google_stats");
		
		TrackingId = reader.GetValue("tracking_id");
		ProtocolVersion = reader.GetValue("protocol_version");
		ServerUrl = reader.GetValue("server_url");
	}
						
	public static GoogleAnaliticsConfiguration GetInstance ()
	{
		if (_instance == null) {
			_instance = new GoogleAnaliticsConfiguration ();
		}
		
		return _instance;
	}
}
}
