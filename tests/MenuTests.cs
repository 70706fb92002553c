/*
 * Checks the MainMenu and VehicleSelection scenes: first-launch defaults in PlayerPrefs, the
 * menu's links and dialogs, remove-ads and unlock-all purchases that take effect only when
 * PELDERIXInAppPurchases.pays is set, and the showroom's slide, prices, purchases and rewarded
 * coins. Link clicks and the banner ad are checked through console output captured by Printed, and
 * a scene change asked for by a button appears only after the next Host.Frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void MainMenuSeedsTheFirstLaunchOpensItsLinksAndPlays()
    {
        Assert.Contains("Ad: banner", Printed(() => Load("MainMenu")));
        // GetInt falls back to -1 for an unwritten key, so each listed value proves the key was
        // seeded: level 1, 50 coins, limo 1 unlocked and current, the rest locked.
        Assert.Equal(new[] { 1, 50, 1, 0, 0, 0, 0, 1, 0 }, new[] { "CurrentLevel", "TotalCoins", "Limo1Unlocked", "Limo2Unlocked", "Limo3Unlocked", "Limo4Unlocked", "Limo5Unlocked", "CurrentLimo", "UnlockedAllVehicles" }.Select(k => PlayerPrefs.GetInt(k, -1)));
        PlayerPrefs.SetInt("CurrentLevel", 4);
        PlayerPrefs.SetInt("TotalCoins", 7);
        // A later load leaves values already saved untouched.
        Load("MainMenu");
        Assert.Equal(4, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.Equal(7, PlayerPrefs.GetInt("TotalCoins"));

        var menu = Scenes.menu;
        menu.ShowSettingsDialog();
        Assert.True(menu.settingsDialog.activeSelf);
        menu.CloseButtonClicked();
        Assert.False(menu.settingsDialog.activeSelf);
        Assert.Contains(ConsoliAds.Instance.rateUsURL, Printed(menu.RateUsClicked));
        Assert.Contains(ConsoliAds.Instance.moreFunURL, Printed(menu.MoreGamesClicked));
        menu.PlayClicked();
        Assert.True(menu.loading.activeSelf);
        Host.Frame();
        Assert.Equal("VehicleSelection", Scene);
    }

    [Fact]
    public void RemoveAdsUnpaidChangesNothingPaidHidesTheButtonsAndTheBanner()
    {
        Load("MainMenu");
        Scenes.menu.RemoveAdsClicked();
        Assert.True(Scenes.menu.removeAdsButton1.activeSelf && Scenes.menu.removeAdsButton2.activeSelf);
        // Unpaid, the click changed nothing; paid, both buttons hide and stay hidden, and later
        // MainMenu loads print no banner.
        PELDERIXInAppPurchases.pays = true;
        Scenes.menu.RemoveAdsClicked();
        Assert.False(Scenes.menu.removeAdsButton1.activeSelf || Scenes.menu.removeAdsButton2.activeSelf);
        Assert.DoesNotContain("Ad: banner", Printed(() => Load("MainMenu")));
        Assert.False(Scenes.menu.removeAdsButton1.activeSelf || Scenes.menu.removeAdsButton2.activeSelf);
    }

    [Fact]
    public void ShowroomSlidesTheLimosAndBuysWithEnoughCoins()
    {
        Load("VehicleSelection");
        var showroom = Scenes.showroom;
        PlayerPrefs.SetInt("TotalCoins", 100);
        showroom.MoveRight();
        Run(0.5f);
        // The iTween stub moves in a straight line, so x near 5 at 0.5 s is halfway to 0, where
        // limo 2 stops by 1.1 s while limo 1 moves off to -10.
        Assert.Equal(5, showroom.limo_2.transform.position.x, 0);
        Run(0.6f);
        Assert.Equal(-10, showroom.limo_1.transform.position.x);
        Assert.Equal(0, showroom.limo_2.transform.position.x);
        // Locked limo 2 shows its price, 90, and the purchase button instead of select.
        Assert.Equal("90", Text(showroom.coinsGO.transform, 0));
        Assert.True(showroom.btnPurchase.activeSelf && !showroom.btnSelect.activeSelf);
        showroom.PurchaseClicked();
        // Buying with 100 coins leaves 10, unlocks limo 2 and makes it current; the next frame
        // opens DaySelection.
        Assert.Equal(new[] { 10, 1, 2 }, new[] { PlayerPrefs.GetInt("TotalCoins"), PlayerPrefs.GetInt("Limo2Unlocked"), PlayerPrefs.GetInt("CurrentLimo") });
        Host.Frame();
        Assert.Equal("DaySelection", Scene);
    }

    [Fact]
    public void ShowroomShowsPricesOfLockedLimosAndRefusesTooFewCoins()
    {
        Load("VehicleSelection");
        var showroom = Scenes.showroom;
        PlayerPrefs.SetInt("Limo2Unlocked", 1);
        showroom.MoveRight();
        // An unlocked limo shows a price of 0; limo 3 costs 150.
        Assert.Equal("0", Text(showroom.coinsGO.transform, 0));
        showroom.MoveRight();
        Assert.Equal("150", Text(showroom.coinsGO.transform, 0));
        // With 50 coins the purchase is refused: the info dialog shows, no coins are taken and
        // limo 3 stays locked.
        showroom.PurchaseClicked();
        Assert.True(showroom.infoDialog.activeSelf);
        Assert.StartsWith("You don't have enough coins", Text(showroom.infoDialog.transform, 0));
        Assert.Equal(50, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal(0, PlayerPrefs.GetInt("Limo3Unlocked"));
        // The info dialog closes itself between 1.9 s and 2.1 s without leaving the scene.
        Run(1.9f);
        Assert.True(showroom.infoDialog.activeSelf);
        Run(0.2f);
        Assert.False(showroom.infoDialog.activeSelf);
        Assert.Equal("VehicleSelection", Scene);
    }

    [Fact]
    public void ShowroomUnlocksAllOnlyWhenPaid()
    {
        Load("VehicleSelection");
        // Unpaid, nothing unlocks and the button stays; paid, all five limos unlock and the button
        // hides, also after a reload.
        Scenes.showroom.UnlockAllButtonClicked();
        Assert.Equal(0, PlayerPrefs.GetInt("Limo5Unlocked"));
        Assert.True(Scenes.showroom.unlockAllButton.activeSelf);
        PELDERIXInAppPurchases.pays = true;
        Scenes.showroom.UnlockAllButtonClicked();
        Assert.All(new[] { 1, 2, 3, 4, 5 }, i => Assert.Equal(1, PlayerPrefs.GetInt("Limo" + i + "Unlocked")));
        Assert.False(Scenes.showroom.unlockAllButton.activeSelf);
        Load("VehicleSelection");
        Assert.False(Scenes.showroom.unlockAllButton.activeSelf);
    }

    [Fact]
    public void ShowroomPaysTheRewardedVideoSelectsAndGoesBack()
    {
        Load("VehicleSelection");
        Scenes.showroom.EarnCoinsButtonClicked();
        // Each rewarded video adds 50 and updates the shown total; the sum carries over a reload,
        // reaching 200.
        Assert.Equal(100, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal("100", Text(Scenes.showroom.totalCoinsGO.transform, 0));
        Scenes.showroom.EarnCoinsButtonClicked();
        Assert.Equal(150, PlayerPrefs.GetInt("TotalCoins"));
        PlayerPrefs.SetInt("Limo2Unlocked", 1);
        Scenes.showroom.MoveRight();
        // Selecting unlocked limo 2 makes it current and opens DaySelection on the next frame;
        // Back opens MainMenu.
        Scenes.showroom.SelectClicked();
        Host.Frame();
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentLimo"));
        Assert.Equal("DaySelection", Scene);
        Load("VehicleSelection");
        Scenes.showroom.EarnCoinsButtonClicked();
        Assert.Equal(200, PlayerPrefs.GetInt("TotalCoins"));
        Scenes.showroom.BackButtonClicked();
        Host.Frame();
        Assert.Equal("MainMenu", Scene);
    }
}
