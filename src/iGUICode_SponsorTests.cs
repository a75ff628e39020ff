/*
 * Draws a column of test buttons that each build a sponsor popup from catalog data and attach it
 * to root1. Awake loads the catalog and starts MainTimer before any click. Every popup's handlers
 * remove that popup's root element from root1. The Sponsors Panel button nests a second popup,
 * built from whichever sponsor id the list reports as clicked.
 */
using System;
using UnityEngine;
using SocialFishing.UserProfile;
using SocialFishing.Catalog;

public class iGUICode_SponsorTests : MonoBehaviour
{

    [HideInInspector] public iGUI.iGUIRoot root1;


    [HideInInspector] public iGUI.iGUIImage image1;

    /// <summary>
    /// Set in Awake and returned by getInstance; the last instance to wake overwrites it.
    /// </summary>
    private static iGUICode_SponsorTests instance;

    private void Awake()
    {
        instance = this;
        // Must run before any click, because each button reads CatalogManager.Shared.
        CatalogManager.Initialize("_Catalog/Catalog");

        MainTimer.InitTimer(DateTime.Now);
    }

    public static iGUICode_SponsorTests getInstance()
    {
        return instance;
    }

    /// <summary>
    /// OnGUI can run several times per frame, but GUI.Button returns true only for the event
    /// carrying the click, so one click creates one popup.
    /// </summary>
    public void OnGUI()
    {
        // The buttons stack at x=800 in 200x30 rects, and y advances by height + dy = 40, so the
        // three buttons sit at y=10, 50 and 90.
        int x = 800;
        int width = 200;
        int height = 30;
        int y = 10;
        int dy = 10;
        if (GUI.Button(new Rect(x, y, width, height), "SponsorInfoPopup"))
        {
            // Creates the popup under root1; the wrapper exposes its Script and, through
            // GetRootElement, the element that the handlers later remove.
            var sponsorInfoScreen = iGUI.SmartPrefab<iGUISmartPrefab_SponsorInfoPopup>.Create(root1);
            // The result is used directly, so this id must exist in the loaded catalog.
            Sponsor sponsor = CatalogManager.Shared.SponsorsManager.GetSponsor("sponsor.sponsor1");
            sponsorInfoScreen.Script.SetInfo(sponsor.XmlModel.Name, sponsor.XmlModel.Picture);
            // ConvertAll maps each sponsored item to a SponsoredItem holding only its title and
            // image, in the same order; an empty array gives an empty list.
            sponsorInfoScreen.Script.AddItems(Array.ConvertAll(SocialFishing.UnlockedItemsSearcher.GetSponsoredItems(sponsor), item => new iGUISmartPrefab_SponsorInfoPopup.SponsoredItem(item.Title, item.Image)));
            // In this test, both the dismiss path and the share/continue path only close the
            // popup.
            sponsorInfoScreen.Script.Dismissed += delegate(iGUI.IDialog sender) {
                root1.removeElement(sponsorInfoScreen.Script.GetRootElement());
            };
            sponsorInfoScreen.Script.ShareOrContinue += delegate(iGUI.IDialog sender) {
                root1.removeElement(sponsorInfoScreen.Script.GetRootElement());
            };
        }

        y += height + dy;
        if (GUI.Button(new Rect(x, y, width, height), "SponsorSharePopup"))
        {
            var sponsorInfoScreen = iGUI.SmartPrefab<iGUISmartPrefab_SponsorInfoPopup>.Create(root1);
            // Unlike the first button, this share-style popup lists the items this user's profile
            // unlocks for the sponsor, not every sponsored item.
            sponsorInfoScreen.Script.SetShareStyle();
            // A local user at level 2 with its three time fields set to now; it stays inside this
            // click.
            var upser = new UPUser("123");
            upser.Profile.Name = "name";
            upser.Profile.Level = 2;
            upser.Profile.LastPlant = DateTime.Now;
            upser.Profile.LastClient = DateTime.Now;
            upser.Profile.LastFriendActionTime = DateTime.Now;
            Sponsor sponsor = CatalogManager.Shared.SponsorsManager.GetSponsor("sponsor.sponsor1");
            sponsorInfoScreen.Script.SetInfo(sponsor.XmlModel.Name, sponsor.XmlModel.Picture);
            sponsorInfoScreen.Script.AddItems(Array.ConvertAll(SocialFishing.UnlockedItemsSearcher.SearchSponsorUnlockedItems(upser.Profile, sponsor), item => new iGUISmartPrefab_SponsorInfoPopup.SponsoredItem(item.Title, item.Image)));
            sponsorInfoScreen.Script.Dismissed += delegate(iGUI.IDialog sender) {
                root1.removeElement(sponsorInfoScreen.Script.GetRootElement());
            };
            sponsorInfoScreen.Script.ShareOrContinue += delegate(iGUI.IDialog sender) {
                root1.removeElement(sponsorInfoScreen.Script.GetRootElement());
            };
        }

        y += height + dy;
        if (GUI.Button(new Rect(x, y, width, height), "Sponsors Panel"))
        {
            var sponsorsScreen = iGUI.SmartPrefab<iGUISmartPrefab_SponsorsListPopup>.Create(root1);

            var upser = new UPUser("123");
            upser.Profile.Name = "name";
            upser.Profile.Level = 2;
            upser.Profile.LastPlant = DateTime.Now;
            upser.Profile.LastClient = DateTime.Now;
            upser.Profile.LastFriendActionTime = DateTime.Now;
            // Nine sponsors are fetched by id and added to the profile; the panel is then filled
            // from the profile's Objects array, so it follows that array's order.
            var s1 = CatalogManager.Shared.SponsorsManager.GetSponsor("sponsor.sponsor3");
            var s2 = CatalogManager.Shared.SponsorsManager.GetSponsor("sponsor.sponsor1");
            var s3 = CatalogManager.Shared.SponsorsManager.GetSponsor("sponsor.sponsor2");
            var s4 = CatalogManager.Shared.SponsorsManager.GetSponsor("sponsor.sponsor4");
            var s5 = CatalogManager.Shared.SponsorsManager.GetSponsor("sponsor.sponsor25");
            var s6 = CatalogManager.Shared.SponsorsManager.GetSponsor("sponsor.sponsor35");
            var s7 = CatalogManager.Shared.SponsorsManager.GetSponsor("sponsor.sponsor5");
            var s8 = CatalogManager.Shared.SponsorsManager.GetSponsor("sponsor.sponsor6");
            var s9 = CatalogManager.Shared.SponsorsManager.GetSponsor("sponsor.sponsor7");

            upser.Profile.Sponsors.AddObject(s1);
            upser.Profile.Sponsors.AddObject(s2);
            upser.Profile.Sponsors.AddObject(s3);
            upser.Profile.Sponsors.AddObject(s4);
            upser.Profile.Sponsors.AddObject(s5);
            upser.Profile.Sponsors.AddObject(s6);
            upser.Profile.Sponsors.AddObject(s7);
            upser.Profile.Sponsors.AddObject(s8);
            upser.Profile.Sponsors.AddObject(s9);

            Array.ForEach(upser.Profile.Sponsors.Objects, (sponsorObject) =>
                {
                    // Random.Range with int arguments excludes the upper bound, so it returns 0 or
                    // 1. About half the sponsors get the new-item hint, chosen again on each
                    // click.
                    if (UnityEngine.Random.Range(0, 2) == 0)
                        sponsorsScreen.Script.AddSponsor(new iGUISmartPrefab_SponsorsListPopup.SponsorDescription(sponsorObject.XmlModel.Name, sponsorObject.XmlModel.Picture, sponsorObject.XmlModel.id, sponsorObject.XmlModel.ReputationNeeded));
                    else
                        sponsorsScreen.Script.AddSponsorWithNewHint(new iGUISmartPrefab_SponsorsListPopup.SponsorDescription(sponsorObject.XmlModel.Name, sponsorObject.XmlModel.Picture, sponsorObject.XmlModel.id, sponsorObject.XmlModel.ReputationNeeded));
                });

            sponsorsScreen.Script.Dismissed += delegate(iGUI.IDialog sender)
            {
                root1.removeElement(sponsorsScreen.Script.GetRootElement());
            };
            // The panel passes only the clicked id, which is looked up again. The info popup opens
            // on root1 beside the still-open panel and closes itself like the first button's
            // popup.
            sponsorsScreen.Script.SponsorClicked += delegate(iGUI.IDialog screen, string sponsorID)
            {
                var sponsorInfoScreen = iGUI.SmartPrefab<iGUISmartPrefab_SponsorInfoPopup>.Create(root1);
                Sponsor sponsor = CatalogManager.Shared.SponsorsManager.GetSponsor(sponsorID);
                sponsorInfoScreen.Script.SetInfo(sponsor.XmlModel.Name, sponsor.XmlModel.Picture);
                sponsorInfoScreen.Script.AddItems(Array.ConvertAll(SocialFishing.UnlockedItemsSearcher.GetSponsoredItems(sponsor), item => new iGUISmartPrefab_SponsorInfoPopup.SponsoredItem(item.Title, item.Image)));
                sponsorInfoScreen.Script.Dismissed += delegate(iGUI.IDialog sender) {
                    root1.removeElement(sponsorInfoScreen.Script.GetRootElement());
                };
                sponsorInfoScreen.Script.ShareOrContinue += delegate(iGUI.IDialog sender) {
                    root1.removeElement(sponsorInfoScreen.Script.GetRootElement());
                };
            };
        }
        // Advances y past the last button; nothing is drawn after it.
        y += height + dy;
    }
}
