/*
 * Drives the shop screens by scripted clicks and frame steps, then checks the save's coins, cubes
 * and tanks: coin packs paid in cubes, cube packs answered by StandInStore, and a random box that
 * gives or upgrades tanks.
 */
using LevelObjects;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
	[Fact]
	public void CubesBuyCoinsOrOpenTheCubesPage()
	{
		// 700 cubes buy the 7500-coin pack and leave 50, so that pack costs 650 cubes.
		Save.AddGoldCubes(700);
		Run("frames 2", "click AddCoins", "click Coins7500", "frames 1");
		Assert.Null(Active("CoinsDlg"));
		ForgetSave();
		Assert.Equal(7500, Save.silvercoin);
		Assert.Equal(50, Save.goldcube);

		// 50 cubes can't pay for the 2500-coin pack, so the cubes page opens and neither count
		// changes.
		Run("click AddCoins", "click Coins2500", "frames 1");
		Assert.NotNull(Active("CubesPage"));
		Assert.Null(Active("SilverPage"));
		ForgetSave();
		Assert.Equal(7500, Save.silvercoin);
		Assert.Equal(50, Save.goldcube);
	}

	// the store's prices show on the packs; it answers unpaid; only a validated receipt grants cubes
	[Fact]
	public void OnlyAValidatedPurchaseGrantsCubes()
	{
		Run("frames 2", "click AddCubes", "frames 1");
		Assert.Equal("$3.99", Active("Cubes1200").transform.Find("Price").GetComponent<Text>().text);
		Run("click Cubes1200", "frames 1", "click AddCubes", "click Restore");
		Assert.Equal(0, Save.goldcube);

		StandInStore.CompleteTestPurchase("cubs_pack_small", "{\"Store\":\"GooglePlay\",\"Payload\":\"cubs_pack_small\"}");
		Assert.Equal(0, Save.goldcube);

		StandInStore.CompleteTestPurchase("cubs_pack_medium");
		ForgetSave();
		Assert.Equal(1200, Save.goldcube);
	}

	/// <summary>
	/// Returns the box's last prize after checking that it is winnable, shown in game and owned.
	/// </summary>
	static int WonTank()
	{
		int id = Save.achievedTankDBID;
		Assert.True(StaticDb.Instance.vehicle[id].can_random_buy.Value > 0 && StaticDb.Instance.vehicle[id].show_in_game.Value > 0);
		Assert.True(Save.IsPlayerHaveTank(id));
		return id;
	}

	[Fact]
	public void RandomBoxGivesOrUpgradesAWinnableTankFor100Coins()
	{
		Save.avaliableTanksDBID.Clear();
		Save.AddSilverCoins(250);
		Run("frames 2", "click RandomBox", "frames 1", "click BoxBuy", "frames 150", "click Thimble2", "frames 80");
		int id = WonTank();
		Assert.Equal(0, Save.getTankUpgrade(id));
		Assert.Equal("tank_" + id + "(Clone)", Active("Pivot2").GetComponentInChildren<TankView>().name);
		Assert.NotNull(Active("BoxPlay"));
		Assert.NotNull(Active("BoxAgain"));

		// Owning every tank forces the next win to be an upgrade, taking its level from 0 to 1.
		foreach (long k in StaticDb.Instance.vehicle.Keys)
		{
			Save.GiveTank((int)k);
		}
		Run("click BoxAgain", "frames 1", "click BoxBuy");
		ForgetSave();
		Assert.Equal(1, Save.getTankUpgrade(WonTank()));
		// 250 coins less two 100-coin boxes.
		Assert.Equal(50, Save.silvercoin);

		Run("frames 150", "click Thimble1", "frames 80", "click BoxAgain", "frames 1");
		// 50 coins are short of a third box, so BoxBuy is disabled.
		Assert.False(Active("BoxBuy").GetComponent<Button>().interactable);
	}
}
