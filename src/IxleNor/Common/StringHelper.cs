using System.Security.Cryptography;
using System.Text;

namespace IxleNor.Common
{
	public static class StringHelper
	{
		/// <summary>
		/// MD5 of the UTF-8 bytes of the text, as 32 lower-case hex digits.
		/// </summary>
		public static string Md5Sum(string text)
		{
			using (MD5 md5 = MD5.Create())
			{
				byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
				StringBuilder result = new StringBuilder(hash.Length * 2);
				foreach (byte b in hash)
					result.Append(b.ToString("x2"));
				return result.ToString();
			}
		}
	}
}
