/*
 * Draws one test button that opens a level-up popup for a throwaway level-2 user; Awake loads the
 * catalog and starts MainTimer first. The dismiss and share events only remove the popup from
 * root1.
 */
using System;
using UnityEngine;
using SocialFishing.UserProfile;
using SocialFishing.Catalog;

public class iGUICode_levelupTest : MonoBehaviour
{

    [HideInInspector] public iGUISmartPrefab_ObjItemYellowObject iGUISmartPrefab_ObjItemYellowObject1;
    

	[HideInInspector] public iGUI.iGUIRoot root1;

	private static iGUICode_levelupTest instance;

	private void Awake()
	{
		instance = this;
		CatalogManager.Initialize("_Catalog/Catalog");

		MainTimer.InitTimer(DateTime.Now);
	}

	public static iGUICode_levelupTest getInstance()
	{
		return instance;
	}

	public void OnGUI()
	{
		int x = 800;
		int width = 200;
		int height = 30;
		int y = 10;
		int dy = 10;
		if (GUI.Button(new Rect(x, y, width, height), "LevelupPopup"))
		{
			var upser = new UPUser("123");
			upser.Profile.Name = "name";
			upser.Profile.Level = 2;
			upser.Profile.LastPlant = DateTime.Now;
			upser.Profile.LastClient = DateTime.Now;
			upser.Profile.LastFriendActionTime = DateTime.Now;

			//Remove rod, for testing
			upser.Profile.EquippedItems.Rod = null;
			upser.Profile.Items.RemoveObject(upser.Profile.RodItems[0]);


			var popup = iGUI.SmartPrefab<iGUISmartPrefab_LevelupPopup>.Create(root1);
			popup.Script.SetNewLevelValue(upser.Profile.Level);
			popup.Script.SetUnlockedItems(upser.Profile);
			popup.Script.Dismissed += delegate(iGUI.IDismissableDialog sender)
			{
				root1.removeElement(popup.Script.GetRootElement());
			};
			popup.Script.ShareButtonClicked += delegate(SmartObjectBase sender)
			{
				root1.removeElement(popup.Script.GetRootElement());
			};
		}
		y += height + dy;
	}
}
