/*
 * Wraps a stored fishing location, resolving its catalog FishingLocation by id and wrapping each
 * stored working fish food entry. Both constructors set FishingLocationRaw first and then call
 * Init, which reads it.
 */
using System.Collections.Generic;
using SocialFishing.Catalog;
using SocialFishing.UserProfile.JSONModel;
using IxleNor;
using SocialFishing.UserProfile;

namespace SocialFishing.UserProfile
{
	public class UPFishingLocation
	{
		public UPFishingLocation(JMFishingLocation fishingLocationRaw)
		{
			FishingLocationRaw = fishingLocationRaw;		
			Init();
		}
		
		public UPFishingLocation(FishingLocation fishingLocation)
		{
			FishingLocationRaw = new JMFishingLocation(fishingLocation.XmlModel.id);
			Init();
		}
		
		void Init()
		{
			FishingLocation = CatalogManager.Shared.FishingLocationsManager.GetFishingLocation(FishingLocationRaw.id);
			// The wrappers are built from working_fish_food in the same order. The collection is
			// given that same raw list, a selector back to each raw entry, and a key taken from
			// each fish food's catalog id, so both lists start from one source.
			WorkingFishFood = new UPIdentifiedCollection<UPWorkingFishFood, JMWorkingFishFood, string>(new List<UPWorkingFishFood>(FishingLocationRaw.working_fish_food.ConvertAll(x => new UPWorkingFishFood(x))),
				FishingLocationRaw.working_fish_food, x => x.WorkingFishFoodRaw, x => x.FishFood.XmlModel.id);
		}
		
		public JMFishingLocation FishingLocationRaw { get; private set; }
		
		public FishingLocation FishingLocation { get; private set; }
		
		public UPIdentifiedCollection<UPWorkingFishFood, JMWorkingFishFood, string> WorkingFishFood { get; private set; }
		
	}
}
