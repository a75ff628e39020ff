/*
 * Holds a has-resource quest condition. The base class receives selectors for the optional
 * completion price, description and id, while the constructor copies four resource amounts from
 * the XML model into read-only properties that ToString lists.
 */
using SocialFishing.Catalog.XMLModel;

namespace SocialFishing.Catalog
{
    [QuestClass(QuestType.HasResource)]
    public class HasResourceQC : BaseQCWithoutParams<XMLModel.HasResourceQC>
    {
        public HasResourceQC(XMLModel.HasResourceQC xmlModel) 
            : base (xmlModel, qc => { return (qc.CompleteForMoneySpecified ? (int?)qc.CompleteForMoney : null); },
                            qc => { return qc.Description; },
                            qc => { return qc.id; })
        {
            // These ints are copied once at construction, so later edits to the XML model do not
            // reach these properties.
            this.Coins = xmlModel.Coins;
            this.Money = xmlModel.Money;
            this.Reputation = xmlModel.Reputation;
            this.Attraction = xmlModel.Attraction;
        }

        public int Coins { get; private set; }

        public int Money { get; private set; }

        public int Reputation { get; private set; }

        public int Attraction { get; private set; }

        public override string ToString()
        {
            // With Coins 5 and the rest 0, this yields the type name and a line break, then four
            // tab-indented lines such as "Coins: 5".
            return GetType().Name + ": \n" +
                "\tCoins: " + Coins + "\n" +
                "\tMoney: " + Money + "\n" +
                "\tReputation: " + Reputation + "\n" +
                "\tAttraction: " + Attraction;
        }                     
    }
}
