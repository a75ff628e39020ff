/*
 * Loads all lottery prizes, takes the largest DaysInRow as the cycle length, and maps any streak
 * length onto that cycle to pick prizes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SocialFishing.Catalog.XMLModel;
using IxleNor;

namespace SocialFishing.Catalog
{
    public class LotteryPrizesManager
    {
        private readonly XMLModel.Catalog m_catalog;
        private readonly List<LotteryPrize> m_prizes;

        public LotteryPrizesManager(XMLModel.Catalog catalog)
        {
            m_catalog = catalog;

            m_prizes = ContainerHelper.CreateList(Array.ConvertAll(m_catalog.LotteryPrizesCatalog.LotteryPrize,
                item => new LotteryPrize(item)
            ));

            // An empty prize list makes Max throw here.
            LotteryDaysCount = m_prizes.Max(prize => prize.XmlModel.DaysInRow);
        }

        public void SetCrossReferences()
        {
            Array.ForEach(GetAllLotteryPrizes(), prize =>
            {
                prize.SetCrossReferences();
            });
        }

        public List<LotteryPrize> GetLotteryPrizeForDaysInRow(Int32 daysCount)
        {
            // Wraps the streak into 1..LotteryDaysCount. With 5 days, 7 gives 2 and 10 gives 5. A
            // negative count keeps a negative remainder. Returns an empty list when no prize has
            // the resulting day.
            return m_prizes.FindAll(prize => prize.XmlModel.DaysInRow == (daysCount % LotteryDaysCount != 0 ? daysCount % LotteryDaysCount : LotteryDaysCount));
        }

        public LotteryPrize[] GetAllLotteryPrizes()
        {
            return m_prizes.ToArray();
        }

        public int LotteryDaysCount { get; private set; }
    }
}
