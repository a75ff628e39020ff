using System.Collections.Generic;

namespace IxleNor.Statistics.Google
{
	/// <summary>
	/// A custom dimension: the form fields (name to escaped value) merged into an event's fields.
	/// </summary>
	public interface IGSDimension
	{
		Dictionary<string,string> GetParameters();
	}
}
