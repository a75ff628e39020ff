using System.IO;
using System.Xml.Serialization;
using UnityEngine;

namespace IxleNor.Common
{
	public static class XMLHelper
	{
		/// <summary>
		/// Deserializes the text resource at the path (extension left out) with XmlSerializer. A
		/// missing resource throws FileNotFoundException; malformed XML throws
		/// InvalidOperationException.
		/// </summary>
		public static T LoadXMLFromResources<T>(string resourcePath)
		{
			TextAsset asset = Resources.Load(resourcePath, typeof(TextAsset)) as TextAsset;
			if (asset == null)
				throw new FileNotFoundException("XML resource not found: " + resourcePath, resourcePath);
			XmlSerializer serializer = new XmlSerializer(typeof(T));
			using (StringReader reader = new StringReader(asset.text))
			{
				return (T)serializer.Deserialize(reader);
			}
		}
	}
}
