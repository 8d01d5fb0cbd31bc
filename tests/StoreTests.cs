/*
 * Drives the remove-ads purchase through the NoAds and Restore buttons and through store start-up.
 * Each test checks GeneralSettings.NoAds, the saved "NoAds" int and whether the NoAds button is
 * still active. A click on a product not marked paid with UnityPurchasing.MarkPaid ends in
 * OnPurchaseFailed.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests : SceneTest
{
    [Fact]
    public void APaidPurchaseRemovesTheAds()
    {
        Scene.Run(1f);
        Scene.AdManager.ShowBanner();
        Scene.Run(0.1f);
        UnityPurchasing.MarkPaid("removeAdsIDs");

        Scene.Buttons["NoAds"].onClick.Invoke();
        Scene.Run(0.1f);

        Assert.Contains("ProcessPurchase: PASS", Output);
        Assert.True(GeneralSettings.NoAds);
        Assert.Equal(1, PlayerPrefs.GetInt("NoAds"));
        // Searching only the output from ProcessPurchase onward means banner text printed by
        // ShowBanner before the purchase can't satisfy this assertion.
        Assert.Contains("banner", Output.Substring(Output.IndexOf("ProcessPurchase")));
        Assert.False(Scene.Buttons["NoAds"].gameObject.activeSelf);
    }

    [Fact]
    public void AnUnpaidPurchaseChangesNothing()
    {
        Scene.Run(1f);

        Scene.Buttons["NoAds"].onClick.Invoke();
        Scene.Run(0.1f);

        Assert.Contains("OnPurchaseFailed", Output);
        Assert.False(GeneralSettings.NoAds);
        Assert.Equal(0, PlayerPrefs.GetInt("NoAds"));
        Assert.True(Scene.Buttons["NoAds"].gameObject.activeSelf);
    }

    [Fact]
    public void AReceiptFoundWhenTheStoreStartsRemovesTheAds()
    {
        // Marked before the first Run, so the receipt already exists when the store starts, and no
        // button is clicked.
        UnityPurchasing.MarkPaid("removeAdsIDs");

        Scene.Run(0.1f);

        Assert.True(GeneralSettings.NoAds);
        Assert.Equal(1, PlayerPrefs.GetInt("NoAds"));
        Assert.False(Scene.Buttons["NoAds"].gameObject.activeSelf);
    }

    [Fact]
    public void RestoreGoesThroughTheAppleExtensionOnIphoneOnly()
    {
        Application.platform = RuntimePlatform.Android;
        Scene.Run(1f);
        UnityPurchasing.MarkPaid("removeAdsIDs");

        Scene.Buttons["Restore"].onClick.Invoke();
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = Android", Output);
        Assert.False(GeneralSettings.NoAds);

        // The paid mark is kept from the Android attempt, so only the platform differs between the
        // two clicks.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Scene.Buttons["Restore"].onClick.Invoke();
        Assert.Contains("RestorePurchases continuing: True", Output);
        Assert.True(GeneralSettings.NoAds);
    }
}
