/*
 * Holds a building's coin income amount and collection period, copied from its XML record.
 * ToString prints them as amount/period, e.g. "CoinsIncome: 5/60".
 */
using UnityEngine;

namespace SocialFishing.Catalog
{
    public class CoinsIncome
    {
        public CoinsIncome(XMLModel.BuildingCoinsIncome xmlModel)
        {
            IncomeAmount = xmlModel.IncomeAmount;
            CollectionPeriod = xmlModel.CollectionPeriod;
        }

        public float IncomeAmount { get; private set; }

        public float CollectionPeriod { get; private set; }

        public override string ToString()
        {
            return "CoinsIncome: " + IncomeAmount + "/" + CollectionPeriod;
        }
    }
}
