using System.Collections.Generic;

namespace IxleNor
{
	/// <summary>
	/// Array-to-list helpers; CreateList also reads as an extension of the array.
	/// </summary>
	public static class ContainerHelper
	{
		/// <summary>
		/// A new list holding the array's elements; a null array throws ArgumentNullException.
		/// </summary>
		public static List<T> CreateList<T>(this T[] array)
		{
			return new List<T>(array);
		}

		public static void AddRange<T>(List<T> list, IEnumerable<T> items)
		{
			list.AddRange(items);
		}
	}
}
