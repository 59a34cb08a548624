/*
 * Drives the lobby scene, level 2, through its buttons: stage choice, starting a battle, weapon
 * and passive upgrades, the shop's billing, back navigation and the ad banner. Lobby seeds the
 * saved coin and stage before starting the scene. The asserts check both the labels shown and what
 * was written back to PlayerPrefs.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

public class LobbyTests : GameTest
{
	static void Lobby(int coin, int stageno = 0)
	{
		PlayerPrefs.SetInt("coin", coin);
		PlayerPrefs.SetInt("stageno", stageno);
		// Prefs are set before the start so the lobby finds them when it opens, and the short wait
		// runs frames before any label is read.
		Game.Start(2);
		Game.Wait(0.1f);
	}

	[Fact]
	public void StageSelectStaysBetweenOneAndTheFurthestUnlocked()
	{
		Lobby(0, 2);
		// The label shows stageno plus one, and stageno 2 is also the furthest stage, so right
		// leaves it at 3.
		Assert.Equal("3", Text("StageNum"));
		Run("click butStageRight");
		Assert.Equal("3", Text("StageNum"));
		Run("click butStageLeft", "click butStageLeft", "click butStageLeft");
		Assert.Equal("1", Text("StageNum"));
		Run("click butStageRight");
		Assert.Equal("2", Text("StageNum"));
	}

	[Fact]
	public void StartBattleFadesToPlayWithTheChosenStage()
	{
		Lobby(0, 5);
		// From 6, two lefts select 4, and the battle stores it as _stagecu 3, one less than shown.
		Run("click butStageLeft", "click butStageLeft", "click butStartBattle", "wait 1.6");
		Assert.Equal(3, Engine.level);
		Assert.Equal(3, define._stagecu);
	}

	[Fact]
	public void WeaponUpgradesBuyRaiseAndRefuse()
	{
		Lobby(1000);
		Run("click butUpgrad", "wait 0.1");
		Assert.True(Shown("PanelWeapon") && Shown("PanelTabs"));
		Assert.Equal("500", Text("PriceWeapon1"));
		Assert.False(Shown("LvWeapon1"));
		Printed();

		Run("click butUpgradWeapon01");
		Assert.Contains("sound lobby2", Printed());
		Assert.Equal("500", Text("Gold"));
		Assert.Equal("1", Text("LvWeapon1"));
		Assert.Equal("200", Text("PriceWeapon1"));
		Assert.Equal(1, PlayerPrefs.GetInt("upgradGunLv1", 0));
		Assert.Equal(500, PlayerPrefs.GetInt("coin", 0));

		// From 500 gold, weapon 1 at its new price of 200 leaves 300, so the 200 left means weapon
		// 0's upgrade cost 100.
		Run("click butUpgradWeapon00", "click butUpgradWeapon01");
		Printed();
		Assert.Equal("2", Text("LvWeapon0"));
		Assert.Equal("2", Text("LvWeapon1"));
		Assert.Equal("200", Text("Gold"));

		Run("click butUpgradWeapon02", "click butUpgradWeapon05");
		// Both clicks are refused with the lobby4 sound and nothing else printed, and bombcount
		// stays at its starting 2.
		Assert.Equal("sound lobby4\nsound lobby4\n", Printed().Replace("\r", ""));
		Assert.Equal(2, PlayerPrefs.GetInt("bombcount", 0));
	}

	[Fact]
	public void PassiveUpgradesRaiseAndRefuseAtTheTop()
	{
		PlayerPrefs.SetInt("upgradStateLv2", 4);
		Lobby(100000);
		Run("click butUpgrad", "click butPassive", "wait 0.1");
		Assert.True(Shown("PanelPassive"));
		Assert.False(Shown("PanelWeapon"));
		Assert.Equal("300", Text("PricePassive0"));
		Run("click butMaxBullet", "click butHP", "click butRateFire");
		Assert.Equal("2", Text("LvPassive0"));
		Assert.Equal("400", Text("PricePassive1"));
		// The coin left is the three prices paid, 300, 200 and 10000, in the order of the clicks.
		Assert.Equal(100000 - 300 - 200 - 10000, PlayerPrefs.GetInt("coin", 0));
		Printed();
		// Reload rate was seeded at level 4, and this click is refused, so the saved level stays
		// 4.
		Run("click butReloadRate");
		Assert.Contains("sound lobby4", Printed());
		Assert.Equal(4, PlayerPrefs.GetInt("upgradStateLv2", 0));
	}

	[Fact]
	public void ShopGoesToBillingAndOnlyAPaidPurchaseAddsGold()
	{
		Lobby(100);
		Run("click butUpgrad", "click butGetMore", "wait 0.1");
		Assert.True(Shown("PanelShop"));
		Run("click butCash1");
		Assert.Contains("billing purchase gz1gold01: not paid", Printed());
		Assert.Equal(100, define._coin);
		Assert.True(AdvertisementHandler.shown);

		// The purchase completes only when success_purchase reaches the GameRoom object: 120100 is
		// the 100 held plus 120000 for gz1gold01, and the banner goes off with ispurchase set.
		GameObject.FindWithTag("GameRoom").SendMessage("success_purchase", new PurchaseInfo { productId = "gz1gold01" });
		Assert.Equal(120100, PlayerPrefs.GetInt("coin", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("ispurchase", 0));
		Assert.False(AdvertisementHandler.shown);
	}

	[Fact]
	public void BackButtonsLeadToTitleMainAndUpgrades()
	{
		Lobby(0);
		Run("click butUpgrad", "click butBackWeapon");
		Assert.True(Shown("PanelMain"));
		Assert.False(Shown("PanelWeapon") || Shown("PanelTabs"));
		// Back from the shop returns to the tab it was opened from, passive here and weapon in the
		// next run.
		Run("click butUpgrad", "click butPassive", "click butGetMore", "click butBackCash");
		Assert.True(Shown("PanelPassive") && Shown("PanelTabs"));
		Assert.False(Shown("PanelShop"));
		Run("click butBackPassive", "click butUpgrad", "click butGetMore", "click butBackCash");
		Assert.True(Shown("PanelWeapon"));
		Assert.False(Shown("PanelPassive") || Shown("PanelShop"));
		Run("click butBackWeapon", "click butBackMain", "wait 1.6");
		Assert.Equal(1, Engine.level);
	}

	[Fact]
	public void BannerShowsInLobbyUntilPurchasedAndGoesOffWhenItCloses()
	{
		// Starting level 0 makes the ad handler before the lobby shows it.
		Game.Start(0);
		Assert.True(AdvertisementHandler.made);
		Lobby(0);
		Assert.True(AdvertisementHandler.shown);
		Run("click butBackMain", "wait 1.6");
		Assert.False(AdvertisementHandler.shown);

		PlayerPrefs.SetInt("ispurchase", 1);
		Lobby(0);
		Assert.False(AdvertisementHandler.shown);
	}

	[Fact]
	public void PricesFollowTheLevelsAndTheTopLevelsAreRefused()
	{
		foreach (var s in new[] { ("upgradGunLv0", 31), ("upgradGunLv1", 2), ("upgradGunLv2", 1), ("upgradGunLv4", 4),
			("bombcount", 99), ("upgradStateLv0", 3), ("upgradStateLv1", 2), ("upgradStateLv2", 2) })
			PlayerPrefs.SetInt(s.Item1, s.Item2);
		Lobby(1000000);
		Run("click butUpgrad", "wait 0.1");
		Assert.Equal(new[] { "6100", "400", "300", "8000", "2000", "3000" }, Enumerable.Range(0, 6).Select(i => Text("PriceWeapon" + i)));
		Run("click butPassive", "wait 0.1");
		Assert.Equal(new[] { "900", "400", "20000", "10000" }, Enumerable.Range(0, 4).Select(i => Text("PricePassive" + i)));
		Printed();
		Run("click butWeapon", "click butUpgradWeapon00", "click butUpgradWeapon05");
		// Weapon 0 at level 31 and button 05 with bombcount 99 are both refused despite a million
		// gold, so the coin is untouched.
		Assert.Equal("sound lobby4\nsound lobby4\n", Printed().Replace("\r", ""));
		Assert.Equal(1000000, define._coin);
	}
}
