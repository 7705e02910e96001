/*
 * Tests the dungeon selection screen that the constructor opens from the start screen. It covers
 * what each choice shows, buying with coins and starting a battle.
 */
using UnityEngine.SceneManagement;
using Xunit;

// dungeons: Desert 2 (owned), Forest 3 (1000 coins), Winter 4 (200 cubes)
public class DungeonSelectionTests : GameTest
{
	public DungeonSelectionTests()
	{
		Run("frames 3", "click Start", "frames 2");
	}

	[Fact]
	public void ClickSelectsAndShowsStartOrPrice()
	{
		Assert.NotNull(Active("Start"));
		Run("click Forest", "frames 1");
		Assert.Equal(3, Save.selectedDungeonDBID);
		Assert.Contains("Buy [button \"1000\"]", Run("screen"));
		Assert.NotNull(Active("iconCoin"));
		Run("click Winter", "frames 1");
		// This reads selectedDungeonID, which for Winter is 2, not its DBID 4.
		Assert.Equal(2, Save.selectedDungeonID);
		Assert.Contains("Buy [button \"200\"]", Run("screen"));
		Assert.NotNull(Active("iconCube"));
		Assert.Null(Active("iconCoin"));
		Run("click Desert", "frames 1");
		Assert.NotNull(Active("Start"));
		Assert.Null(Active("Buy"));

		Run("click Back");
		Assert.Equal("selectcharacter", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void BuyNeedsEnoughAndStartLoadsTheBattle()
	{
		// 999 coins are one short of the 1000 price, so the Buy button stays and nothing is spent.
		Save.AddSilverCoins(999);
		Run("click Forest", "frames 1", "click Buy", "frames 1");
		Assert.NotNull(Active("Buy"));
		Assert.Equal(999, Save.silvercoin);

		// One more coin makes exactly 1000, which the purchase spends down to 0.
		Save.AddSilverCoins(1);
		Run("click Buy", "frames 1");
		Assert.Equal(0, Save.silvercoin);
		Assert.Contains(3, Save.avaliableDungeonsDBID);

		Run("click Start");
		Assert.Equal("dungeon03", SceneManager.GetActiveScene().name);
		// Dropping the loaded save makes the check below read the selection back from storage.
		ForgetSave();
		Assert.Equal(3, Save.selectedDungeonDBID);
	}
}
