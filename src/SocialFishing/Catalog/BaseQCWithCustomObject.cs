using System;

namespace SocialFishing.Catalog
{
    /// <summary>
    /// Quest condition about one catalog object; Object is null (any object) when the XML has no
    /// link.
    /// </summary>
    public class BaseQCWithCustomObject<TXml, TObj> : BaseQCWithoutParams<TXml> where TObj : class
    {
        public BaseQCWithCustomObject(TXml xmlModel, Func<TXml, int?> completeForMoney, Func<TXml, string> description, Func<TXml, string> id,
            Func<TXml, bool> isObjectNull, Func<TXml, TObj> getObject)
            : base(xmlModel, completeForMoney, description, id)
        {
            // The lookup runs only when the link is present.
            Object = isObjectNull(xmlModel) ? null : getObject(xmlModel);
        }

        public TObj Object { get; private set; }

        public override string ToString()
        {
            return base.ToString() + ": " + (Object == null ? "Any" : Object.ToString());
        }
    }
}
