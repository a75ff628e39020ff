/*
 * Quest condition with a target number and no object. The number is read once from the XML in the
 * constructor and returned by GetCount for ICountableQuestCondition.
 */
using System;

namespace SocialFishing.Catalog
{
    /// <summary>
    /// Quest condition counting up to Number.
    /// </summary>
    public class BaseQCWithNumber<TXml> : BaseQCWithoutParams<TXml>, ICountableQuestCondition
    {
        public BaseQCWithNumber(TXml xmlModel, Func<TXml, int?> completeForMoney, Func<TXml, string> description, Func<TXml, string> id,
            Func<TXml, int> number)
            : base(xmlModel, completeForMoney, description, id)
        {
            Number = number(xmlModel);
        }

        public int Number { get; private set; }

        public int GetCount()
        {
            return Number;
        }

        public override string ToString()
        {
            // For example, a base text of "Q" with Number 5 gives "Q: 5".
            return base.ToString() + ": " + Number;
        }
    }
}
