/*
 * Holds the fields shared by every catalog item, copied from an XML record at construction.
 * Building the unlock-condition variants waits until SetCrossReferences is called.
 */
using UnityEngine;
using SocialFishing.Catalog.XMLModel;
using IxleNor;

namespace SocialFishing.Catalog
{

	public class BaseInventoryItem
	{
		#region Fields
		/// <summary>
		/// The raw conditions are kept from the constructor so that SetCrossReferences can build
		/// UnlockConditionVariants from them later.
		/// </summary>
		private readonly XMLModel.UnlockCondition[] m_unlockConditions;
		#endregion

		#region Constructor
		public BaseInventoryItem( string id, Cost cost, XMLModel.UnlockCondition[] unlockConditions, string title, bool availableInShop, Asset image )
		{
			Cost = new InventoryItemCost( cost );
			Title = title;
			m_unlockConditions = unlockConditions;
			ID = id;
			AvailableInShop = availableInShop;
			Image = image;

			// Image paths must use forward slashes. A path containing a backslash triggers the
			// assert, while a null path is accepted.
			IxleNor.Debug.Assert( image.Path == null || !image.Path.Contains( "\\" ), "Invalid image url" );
		}
		#endregion

		#region Properties
		public InventoryItemCost Cost { get; private set; }
		/// <summary>
		/// Stays null until SetCrossReferences runs.
		/// </summary>
		public UnlockConditionVariants UnlockConditionVariants { get; private set; }
		public bool AvailableInShop { get; private set; }
		public string Title { get; private set; }
		public string ID { get; private set; }
		public Asset Image { get; private set; }
		#endregion

		#region Methods
		public void SetCrossReferences()
		{
			UnlockConditionVariants = new UnlockConditionVariants( m_unlockConditions );
		}
		#endregion

	}
}
