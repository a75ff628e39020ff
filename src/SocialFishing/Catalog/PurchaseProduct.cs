namespace SocialFishing.Catalog
{
    /// <summary>
    /// In-app product: store ids per platform and the reward it gives. Reward is null until
    /// SetCrossReferences runs.
    /// </summary>
    public class PurchaseProduct
    {
        public PurchaseProduct(XMLModel.PurchaseProductsCatalogPurchaseProduct xmlModel)
        {
            XmlModel = xmlModel;
        }

        public XMLModel.PurchaseProductsCatalogPurchaseProduct XmlModel { get; private set; }
        public Reward Reward { get; private set; }

        public void SetCrossReferences()
        {
            Reward = new Reward(XmlModel.Reward);
        }

        public override string ToString()
        {
            return XmlModel.id + "/" + XmlModel.Title + "\n\tReward: " + Reward;
        }
    }
}
