/*
 * Scrolls the garage's tank list, buys and selects tanks and starts a battle by scripted clicks,
 * then checks the selected id, the price and currency shown, and what the save holds after
 * ForgetSave and a fresh start.
 */
using UnityEngine.UI;
using Xunit;

public class TankSelectionTests : GameTest
{
	// tank list order: 2, 3, 5, 7, 9 (500 cubes, not winnable), 13 (1500 coins), 50
	[Fact]
	public void ScrollSelectsBuysAndStarts()
	{
		// A scroll of -1500 lands on tank 13, the sixth tank in the list.
		Run("frames 3", "click StarterKitClose", "scroll tanklist -1500", "frames 3");
		Assert.Equal(13, Save.selectedDBID);
		Assert.Equal("65", Active("HpValue").GetComponent<Text>().text);
		Assert.Contains("Buy [button \"1500\"]", Run("screen"));
		Assert.NotNull(Active("iconCoin"));
		Assert.Null(Active("cannotwin"));

		Save.AddSilverCoins(1600);
		Run("click Buy", "frames 1");
		Assert.NotNull(Active("Start"));
		Assert.Null(Active("Buy"));
		// 1600 coins less the 1500 price leaves 100.
		Assert.Equal(100, Save.silvercoin);
		Assert.Contains(13, Save.avaliableTanksDBID);

		Run("click Start");
		Assert.Equal("selectdungeon", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		ForgetSave();
		Assert.Equal(13, Save.selectedDBID);
	}

	[Fact]
	public void BuyNeedsEnoughOfItsOwnCurrency()
	{
		Save.AddSilverCoins(5000);
		Save.AddGoldCubes(499);
		// A scroll of -1200 stops one tank earlier, on tank 9, which costs 500 cubes.
		Run("scroll tanklist -1200", "frames 3");
		Assert.Contains("Buy [button \"500\"]", Run("screen"));
		Assert.NotNull(Active("iconCube"));
		Assert.Null(Active("iconCoin"));
		Assert.NotNull(Active("cannotwin"));

		// 499 cubes are one short, so the buy is refused and the tank is not added.
		Run("click Buy", "frames 1");
		Assert.NotNull(Active("Buy"));
		Assert.DoesNotContain(9, Save.avaliableTanksDBID);

		Save.AddGoldCubes(1);
		Run("click Buy", "frames 1");
		Assert.NotNull(Active("Start"));
		Assert.Null(Active("cannotwin"));
		Assert.Equal(0, Save.goldcube);
		// Paying the cube price leaves the 5000 coins untouched.
		Assert.Equal(5000, Save.silvercoin);
	}

	// a tank won in the random box is scrolled to and selected
	[Fact]
	public void AWonTankIsSelected()
	{
		Run("frames 3", "click StarterKitClose");
		// The ids move both down and back up the list, and each one must be selected within two
		// frames.
		foreach (int id in new[] { 3, 5, 13, 2 })
		{
			Save.achievedTankDBID = id;
			Run("frames 2");
			Assert.Equal(id, Save.selectedDBID);
		}
	}

	[Fact]
	public void SaveIsReadBackOnTheNextStart()
	{
		Run("frames 2");
		Assert.NotNull(Active("StarterKitDlg"));
		Assert.Equal(new[] { 2, 3, 5, 7 }, Save.avaliableTanksDBID);
		Assert.Equal(new[] { 2 }, Save.avaliableDungeonsDBID);
		Save.GiveTank(50);
		Save.AddSilverCoins(300);

		ForgetSave();
		Commands.Start();
		Run("frames 2");
		// On this second start the starter kit stays hidden, and tank 50 is kept after the four
		// default tanks.
		Assert.Null(Active("StarterKitDlg"));
		Assert.False(Save.isafirstenter);
		Assert.Equal(new[] { 2, 3, 5, 7, 50 }, Save.avaliableTanksDBID);
		Assert.Equal(300, Save.silvercoin);
	}
}
