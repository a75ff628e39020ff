using System;
using System.Linq;

namespace SocialFishing.Catalog
{
    /// <summary>
    /// The alternative ways to unlock an object; any one variant unlocks it.
    /// </summary>
    public class UnlockConditionVariants
    {
        /// <summary>
        /// A null list (no UnlockCondition elements) gives no variants.
        /// </summary>
        public UnlockConditionVariants(XMLModel.UnlockCondition[] xmlModel)
        {
            ConditionVariants = xmlModel == null
                ? new UnlockCondition[0]
                : Array.ConvertAll(xmlModel, item => new UnlockCondition(item));
        }

        public UnlockCondition[] ConditionVariants { get; private set; }

        public override string ToString()
        {
            return ConditionVariants.Aggregate("", (current, item) => current + " " + item);
        }
    }
}
