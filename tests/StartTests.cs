using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void SilverCounterShowsTheSavedCoins()
	{
		Save.AddSilverCoins(1234);
		ForgetSave();
		// Start runs after the reload so the counter is built from the saved coins.
		Commands.Start();
		Run("frames 3");

		Assert.Equal("1234", Scene<silvercoin_update>().GetComponent<Text>().text);
		Assert.Contains("SilverCoins \"1234\"", Run("screen"));
	}

	// a save that no longer reads (a field changed type) is kept aside, not lost, and the game starts anew
	[Fact]
	public void AnUnreadableSaveIsKeptAside()
	{
		string bad = "<GameData><silvercoin>many</silvercoin></GameData>";
		PlayerPrefs.SetString("save", bad);
		PlayerPrefs.Save();
		// The reload cannot parse the silvercoin field. It falls back to the starting tanks and
		// writes the raw text to save.bad.xml.
		ForgetSave();

		Assert.Equal(new[] { 2, 3, 5, 7 }, Save.avaliableTanksDBID);
		Assert.Equal(bad, File.ReadAllText(Path.Combine(Application.persistentDataPath, "save.bad.xml")));
	}
}
