using System.Linq;

namespace SocialFishing.Catalog
{
    /// <summary>
    /// Unlock term: the player must have every listed sponsor.
    /// </summary>
    public class SponsortsCondition
    {
        public SponsortsCondition(Sponsor[] sponsors)
        {
            Sponsors = sponsors;
        }

        public Sponsor[] Sponsors { get; private set; }

        public override string ToString()
        {
            return Sponsors.Aggregate("Sponsors:", (current, item) => current + " " + item.XmlModel.id);
        }
    }
}
