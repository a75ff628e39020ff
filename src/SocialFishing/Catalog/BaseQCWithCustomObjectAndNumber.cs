/*
 * Quest condition tied to one catalog object and a target number. It reuses the object handling of
 * its base and adds a Number, which is read once from the XML through the given delegate. GetCount
 * exposes that Number to ICountableQuestCondition users.
 */
using System;

namespace SocialFishing.Catalog
{
    /// <summary>
    /// Quest condition counting up to Number for one catalog object (null Object: any object).
    /// </summary>
    public class BaseQCWithCustomObjectAndNumber<TXml, TObj> : BaseQCWithCustomObject<TXml, TObj>, ICountableQuestCondition where TObj : class
    {
        public BaseQCWithCustomObjectAndNumber(TXml xmlModel, Func<TXml, int?> completeForMoney, Func<TXml, string> description, Func<TXml, string> id,
            Func<TXml, bool> isObjectNull, Func<TXml, TObj> getObject, Func<TXml, int> number)
            : base(xmlModel, completeForMoney, description, id, isObjectNull, getObject)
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
            // Appends the target after a slash. For example, a base text of "Q" with Number 3
            // gives "Q/3".
            return base.ToString() + "/" + Number;
        }
    }
}
