using System;

namespace SocialFishing.Catalog
{
    /// <summary>
    /// Quest condition built from its XML model; the delegates read the members every condition
    /// model has, since the generated models share no base type the code may rely on.
    /// </summary>
    public class BaseQCWithoutParams<TXml> : IQuestCondition
    {
        public BaseQCWithoutParams(TXml xmlModel, Func<TXml, int?> completeForMoney, Func<TXml, string> description, Func<TXml, string> id)
        {
            XmlModel = xmlModel;
            CompleteForMoney = completeForMoney(xmlModel);
            Description = description(xmlModel);
            Id = id(xmlModel);
        }

        public TXml XmlModel { get; private set; }
        public string Id { get; private set; }
        public string Description { get; private set; }
        public int? CompleteForMoney { get; private set; }

        public override string ToString()
        {
            return GetType().Name + "(" + Id + ")";
        }
    }
}
