/*
 * A mutable pair whose two public fields the constructor sets.
 */
namespace IxleNor.Common
{
	public class Pair<TFirst, TSecond>
	{
		public TFirst First;
		public TSecond Second;

		public Pair(TFirst first, TSecond second)
		{
			First = first;
			Second = second;
		}
	}
}
