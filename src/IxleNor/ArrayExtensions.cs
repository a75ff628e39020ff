using System;

namespace IxleNor
{
	public static class ArrayExtensions
	{
		/// <summary>
		/// "[a, b, c]" from each element's ToString; "null" for a null array or element.
		/// </summary>
		public static string ElementsToString<T>(this T[] array)
		{
			if (array == null)
				return "null";
			return "[" + string.Join(", ", Array.ConvertAll(array, item => item == null ? "null" : item.ToString())) + "]";
		}
	}
}
