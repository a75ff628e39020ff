/*
 * Wraps one fish species from the catalog model, adding unlock conditions during the linking phase
 * and turning optional XML fields into plain values.
 */
using System;
using System.Linq;
using UnityEngine;

namespace SocialFishing.Catalog
{

	public class FishSpecies 
	{
		
		public FishSpecies (XMLModel.FishSpecies xmlModel)
		{
			XmlModel = xmlModel;
			// The image path check is skipped when no model is given.
			if (xmlModel != null)
			{
				IxleNor.Debug.Assert(XmlModel.Image.Path==null || !XmlModel.Image.Path.Contains("\\"),"Invalid image url");
			}
		}

		public void SetCrossReferences()
		{
			UnlockConditionVariants=new UnlockConditionVariants(XmlModel.UnlockConditions.UnlockCondition);
		}
		
		public XMLModel.FishSpecies XmlModel { get; private set; }
		public UnlockConditionVariants UnlockConditionVariants { get; private set; }

		public bool IsUnique
		{
			// An absent IsUnique field reads as false, whatever value the model holds.
			get { return XmlModel.IsUniqueSpecified && XmlModel.IsUnique;}
		}

		public int MinPlayerLevel
		{
			get
			{
				// An absent level means no minimum and is reported as 0.
				if (XmlModel.MinPlayerLevelSpecified)
				{
					return XmlModel.MinPlayerLevel;
				}
				return 0;
			}
		}

		public override string ToString ()
		{
			return XmlModel.id+"\n\tAvailableInShop: "+XmlModel.AvailableInShop+"\n\tStrength: "+XmlModel.Strength+"\n\tAggressiveness: "+XmlModel.Aggressiveness+"\n\tBuyingPrice:"+XmlModel.BuyingPrice.Cost.Money+"/"+XmlModel.BuyingPrice.Cost.Coins+"\n\tUnlockConditionsVariants: "+UnlockConditionVariants+"\n\tPath: "+XmlModel.Image.Path;
		}
		
	}
}
