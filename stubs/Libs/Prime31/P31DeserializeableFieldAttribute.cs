// Stand-in for Prime31's P31DeserializeableFieldAttribute: names the JSON key of a field.
using System;

namespace Prime31
{
	[AttributeUsage(AttributeTargets.Field)]
	public class P31DeserializeableFieldAttribute : Attribute
	{
		public readonly string key;
		public readonly Type type;
		public readonly bool isCollection;

		public P31DeserializeableFieldAttribute(string key)
		{
			this.key = key;
		}

		public P31DeserializeableFieldAttribute(string key, Type type, bool isCollection)
		{
			this.key = key;
			this.type = type;
			this.isCollection = isCollection;
		}
	}
}
