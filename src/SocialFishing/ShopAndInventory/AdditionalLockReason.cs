/*
 * Holds a short and a long description string, set only by its constructors; the single-argument
 * constructor uses one text for both, so callers with one message need not repeat it.
 */
namespace SocialFishing.ShopAndInventory
{
	public class AdditionalLockReason
	{
		public string ShortDescription { get; private set; }
		public string LongDescription { get; private set; }
		
		public AdditionalLockReason(string description) :
			this(description, description)
		{
		}
		
		public AdditionalLockReason(string shortDescription, string longDescription)
		{
			ShortDescription = shortDescription;
			LongDescription = longDescription;
		}
	}
}
