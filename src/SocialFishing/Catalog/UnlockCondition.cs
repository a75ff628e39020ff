/*
 * Turns one deserialized unlock variant into runtime condition objects. The constructor walks the
 * XML items in order and picks a wrapper type from each item's element name. It resolves sponsor,
 * item and quest links into catalog objects at once through CatalogManager.Shared. Conditions
 * keeps the XML order and length.
 */
using System;
using System.Linq;
using IxleNor;

namespace SocialFishing.Catalog
{
    /// <summary>
    /// One unlock variant: every term in Conditions must hold. A variant with no terms always
    /// holds. Links resolve through CatalogManager.Shared, so build it only in the linking phase.
    /// </summary>
    public class UnlockCondition
    {
        public UnlockCondition(XMLModel.UnlockCondition xmlModel)
        {
            XmlModel = xmlModel;
            // A missing Items array counts as zero terms, so Conditions becomes an empty array
            // rather than null and ItemsElementName is never read.
            var count = xmlModel.Items != null ? xmlModel.Items.Length : 0;
            Conditions = new object[count];
            for (var i = 0; i < count; i++)
            {
                // Items and ItemsElementName are parallel; the name decides the item's type.
                var item = xmlModel.Items[i];
                switch (xmlModel.ItemsElementName[i])
                {
                    case XMLModel.ItemsChoiceType.Level:
                        // The (int) cast unboxes, so it throws InvalidCastException unless the
                        // item is a boxed int.
                        Conditions[i] = new Level((int)item);
                        break;
                    case XMLModel.ItemsChoiceType.NeighboursNumber:
                        Conditions[i] = new NeighboursNumber((int)item);
                        break;
                    case XMLModel.ItemsChoiceType.AskFriend:
                        Conditions[i] = new AskFriend((int)item);
                        break;
                    case XMLModel.ItemsChoiceType.BuyForMoney:
                        Conditions[i] = new BuyForMoney((int)item);
                        break;
                    case XMLModel.ItemsChoiceType.Sponsors:
                        // Links resolve here, once, so Conditions holds the sponsor objects found
                        // at construction time. Array.ConvertAll throws ArgumentNullException when
                        // SponsorLink is null.
                        Conditions[i] = new SponsortsCondition(Array.ConvertAll(((XMLModel.UnlockConditionSponsors)item).SponsorLink,
                            link => CatalogManager.Shared.SponsorsManager.GetSponsor(link.id)));
                        break;
                    case XMLModel.ItemsChoiceType.Items:
                        Conditions[i] = new ItemsCondition(Array.ConvertAll(((XMLModel.UnlockConditionItems)item).ItemLink,
                            link => GetItem(link.id)));
                        break;
                    case XMLModel.ItemsChoiceType.Quests:
                        Conditions[i] = new QuestCondition(Array.ConvertAll(((XMLModel.UnlockConditionQuests)item).QuestLink,
                            link => CatalogManager.Shared.QuestsCatalogManager.GetQuest(link.id)));
                        break;
                    default:
                        // Any ItemsChoiceType value without a case above stops construction, so a
                        // new condition kind needs its own case here.
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        public XMLModel.UnlockCondition XmlModel { get; private set; }

        /// <summary>
        /// Level, NeighboursNumber, AskFriend, BuyForMoney, SponsortsCondition, ItemsCondition or
        /// QuestCondition objects.
        /// </summary>
        public object[] Conditions { get; private set; }

        /// <summary>
        /// Wraps the inventory lookup so that an unknown id is reported with the id in the message.
        /// It returns whatever InventoryManager.GetItem returned.
        /// </summary>
        private static BaseInventoryItem GetItem(string id)
        {
            var item = CatalogManager.Shared.InventoryManager.GetItem(id);
            Debug.Assert(item != null, "Unlock condition refers to an unknown item: '" + id + "'");
            return item;
        }

        public override string ToString()
        {
            // Aggregate starts from "[" and adds a space plus each condition's ToString. Terms A
            // and B give "[ A B ]", and an empty Conditions gives "[ ]".
            return Conditions.Aggregate("[", (current, item) => current + " " + item) + " ]";
        }
    }
}
