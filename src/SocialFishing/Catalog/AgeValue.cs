/*
 * Wraps one catalog age record and exposes its name. Its id is used as the string form, and
 * AgesManager keys its lookup by that same id.
 */
namespace SocialFishing.Catalog
{
    public class AgeValue
    {
        public AgeValue(XMLModel.Age xmlModel)
        {
            XmlModel = xmlModel;
        }

        public string Name
        {
            get
            {
                return XmlModel.Name;
            }
        }

        public XMLModel.Age XmlModel { get; private set; }

        public override string ToString()
        {
            return XmlModel.id;
        }
    }
}
