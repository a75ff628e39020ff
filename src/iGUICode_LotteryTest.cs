/*
 * Test scene script. Awake loads the catalog and starts the main timer. OnGUI draws a "Popup"
 * button that opens a lottery popup for a six-day streak, showing the reward of the first prize
 * listed for six days in a row.
 */
using System;
using UnityEngine;
using iGUI;

public class iGUICode_LotteryTest : MonoBehaviour
{
	[HideInInspector]
	public iGUIRoot root1;
	
	static iGUICode_LotteryTest instance;
	
	void Awake ()
	{
		instance = this;
		// Catalog and timer setup happens here, before any OnGUI call, because the button handler
		// reads prizes from CatalogManager.Shared.
		SocialFishing.Catalog.CatalogManager.Initialize("_Catalog/Catalog");
		MainTimer.InitTimer(DateTime.Now);
	}
	
	public static iGUICode_LotteryTest getInstance()
	{
		return instance;
	}
	
	public void OnGUI()
	{
		int bs_x = 800;
		int bs_width = 200;
		int bs_heigth = 30;
		
		int bs_y = 10;
		int bs_indent = 10;
		
		// The button sits at (800,10) and is 200 by 30 in immediate-mode GUI units.
		if(GUI.Button(new Rect(bs_x,bs_y,bs_width,bs_heigth),"Popup"))
		{
			SocialFishing.UserProfile.UPUser user = new SocialFishing.UserProfile.UPUser("123");
			user.Profile.Name = "name";
			user.Profile.Level = 2;
			user.Profile.LastPlant = DateTime.Now;
			user.Profile.LastClient = DateTime.Now;
			user.Profile.LastFriendActionTime = DateTime.Now;
			
			// The popup is created directly under root1 rather than through PopupBase.Create, so
			// it has no modal window and must be removed by hand.
			SmartPrefab<iGUISmartPrefab_LotteryPopup> popup = SmartPrefab<iGUISmartPrefab_LotteryPopup>.Create(root1);
			popup.Script.SetDaysNumber(6);
			popup.Script.SetPrize(SocialFishing.Catalog.CatalogManager.Shared.LotteryPrizesManager.GetLotteryPrizeForDaysInRow(6)[0].Reward);
			// Dismissing the popup and pressing share both remove its root element from root1.
			popup.Script.Dismissed += (sender)=>
			{
				root1.removeElement(popup.Script.GetRootElement());	
			};
			popup.Script.ShareButtonClicked += (sender)=>
			{
				root1.removeElement(popup.Script.GetRootElement());
			};
		}
		bs_y += bs_heigth +bs_indent;

	}
}
