/*
 * Ties a raw JMWorkingFishFood, which holds a food id and a time, to its catalog FishFood, and
 * exposes the raw time as ActivationTime through a UPCachedDateTime wrapper.
 */
using System;
using SocialFishing.Catalog;
using SocialFishing.UserProfile.JSONModel;
using IxleNor;

namespace SocialFishing.UserProfile
{
    public class UPWorkingFishFood
    {
        private UPCachedDateTime m_cachedActivationTime;

        /// <summary>
        /// Both public constructors chain here. The lambdas read WorkingFishFoodRaw only when
        /// called, so it may still be null at this point.
        /// </summary>
        protected UPWorkingFishFood()
        {
            m_cachedActivationTime = new UPCachedDateTime(() => WorkingFishFoodRaw.time,
                x => WorkingFishFoodRaw.time = x, "WorkingFishFoodRaw.time");
        }

        public UPWorkingFishFood(JMWorkingFishFood workingFishFoodRaw) : this()
        {
            WorkingFishFoodRaw = workingFishFoodRaw;
            // Resolves the stored id through the catalog's InventoryManager.
            FishFood = CatalogManager.Shared.InventoryManager.GetFishFood(WorkingFishFoodRaw.id);
        }

        public UPWorkingFishFood(FishFood fishFood, DateTime time) : this()
        {
            WorkingFishFoodRaw = new JMWorkingFishFood {id = fishFood.XmlModel.id};
            FishFood = fishFood;
            // Set only after WorkingFishFoodRaw exists, since the wrapper writes into it.
            ActivationTime = time;
        }


        public JMWorkingFishFood WorkingFishFoodRaw { get; private set; }
        public FishFood FishFood { get; private set; }

        public DateTime ActivationTime
        {
            get { return m_cachedActivationTime.Value; }
            set { m_cachedActivationTime.Value = value; }
        }
    }
}
