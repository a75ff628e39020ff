/*
 * Drives the real-money purchase of shiners from the fishery's buy-money popup, through the
 * Android store binding, to the test server. AndroidStoreKitBinding.TestAnswersPaid decides
 * whether the store answers paid, and every test resets it in a finally so the tests after it see
 * an unpaid store. Each test compares the client's money, the money the server stored and the
 * on-screen label, and checks that a paid purchase is consumed, which leaves OwnedPurchases empty.
 */
using System.Linq;
using iGUI;
using SocialFishing.StoreKit;
using UnityEngine;
using Xunit;

/// <summary>Buying shiners for real money from the fishery's "+" button (buy-money popup).</summary>
public class PurchaseTests
{
    static int Money() { return UserProfileManager.GetInstance().GetProfile().Profile.Money; }

    /// <summary>
    /// Reads the money field of the profile the test server holds for the current user, so the
    /// client and the server can be compared.
    /// </summary>
    static int ServerMoney() { return (int)GameRun.Server.GetProfile(UserProfileManager.GetInstance().GetUserID())["money"]; }

    /// <summary>Guest login, the fishery's dialogs closed, the "+" of shiners clicked: the popup lists the store's products.</summary>
    static void OpenBuyMoneyPopup()
    {
        // CompetitionTests.Fishery logs in as a guest and closes the fishery's dialogs.
        CompetitionTests.Fishery();
        GameRun.Click("moreCashButton");
        // labelCount exists only once products are listed. The first product reads 10x, which the
        // paid tests below expect as a credit of 10.
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUILabel>("labelCount") != null), "no products in the buy-money popup");
        Assert.Equal("Shiners", GameRun.Label("buyMoneyPopup"));
        Assert.Equal("10x", GameRun.Label("labelCount"));
    }

    /// <summary>Clicks the first product and runs until the purchase is over (applied and consumed when paid).</summary>
    static void BuyFirstProduct()
    {
        // The product rows' buttons are all named "Button" (as is the quests panel's): the first row's is clicked.
        var row = (iGUISmartPrefab_ButtonBuyForRealObject)Object.FindObjectsOfType(typeof(iGUISmartPrefab_ButtonBuyForRealObject)).First();
        Assert.True(GameRun.Visible(row.Button) && row.Button.click(), "the product row takes no click");
        // A few frames pass after the click before IsBusy is polled, so the wait runs only after
        // the purchase has had frames to begin.
        GameRun.Frames(3);
        Assert.True(GameRun.RunUntil(() => !InAppPurchaseManager.GetInstance().IsBusy), "the purchase never ended");
    }

    [Fact]
    public void InTheRunningProgramAPurchaseEndsUnpaidAndNothingIsCredited()
    {
        OpenBuyMoneyPopup();
        int money = Money();
        BuyFirstProduct();
        // Extra frames give any late credit a chance to arrive before money is compared in three
        // places.
        GameRun.Frames(10);
        Assert.Equal(money, Money());
        Assert.Equal(money, ServerMoney());
        Assert.Equal(money.ToString(), GameRun.Label("cashAmountLabel"));
    }

    [Fact]
    public void APaidPurchaseIsCreditedOnceConfirmedByTheServerAndConsumed()
    {
        OpenBuyMoneyPopup();
        int money = Money();
        try
        {
            AndroidStoreKitBinding.TestAnswersPaid = true;
            BuyFirstProduct();
        }
        finally { AndroidStoreKitBinding.TestAnswersPaid = false; }
        Assert.Equal(money + 10, Money());
        Assert.Equal(money + 10, ServerMoney());
        Assert.Empty(AndroidStoreKitBinding.SharedInstance.OwnedPurchases);
    }

    [Fact]
    public void AServerThatDisagreesRollsTheCreditBack_SoTheRetryCreditsOnlyOnce()
    {
        OpenBuyMoneyPopup();
        int money = Money();
        try
        {
            AndroidStoreKitBinding.TestAnswersPaid = true;
            // The server drops the next profile save, so the first credit is not stored. Both
            // sides ending at money+10 shows that the credit was rolled back and the retry
            // credited it only once.
            GameRun.Server.ProfileSavesToIgnore = 1;
            BuyFirstProduct();
        }
        finally { AndroidStoreKitBinding.TestAnswersPaid = false; GameRun.Server.ProfileSavesToIgnore = 0; }
        Assert.Equal(money + 10, Money());
        Assert.Equal(money + 10, ServerMoney());
        Assert.Empty(AndroidStoreKitBinding.SharedInstance.OwnedPurchases);
    }

    [Fact]
    public void APurchaseLeftInTheStoreIsCreditedAndConsumedAtTheNextStart()
    {
        try
        {
            AndroidStoreKitBinding.TestAnswersPaid = true;
            // The purchase is made on the binding before the program starts, so the store still
            // holds it as owned when the next login looks for purchases.
            AndroidStoreKitBinding.SharedInstance.MakePurchase("money10");
        }
        finally { AndroidStoreKitBinding.TestAnswersPaid = false; }
        GameRun.Start();
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIButton>("loginGuestButton") != null), "no login screen");
        GameRun.Click("loginGuestButton");
        Assert.True(GameRun.RunUntil(() => !AndroidStoreKitBinding.SharedInstance.OwnedPurchases.Any()), "the pending purchase was not consumed");
        Assert.Equal(Money(), ServerMoney());
        // The assert requires a new guest to hold exactly the 10 from the pending purchase.
        Assert.Equal(10, Money());
    }

}
