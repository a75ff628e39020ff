using System.Collections.Generic;

namespace IxleNor.Statistics.Google
{
	/// <summary>
	/// An analytics event: the form fields (name to escaped value) that one hit posts to the collector.
	/// </summary>
	public interface IGSEvent
	{
		Dictionary<string,string> GetParameters();
	}
}
