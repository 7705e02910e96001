using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void SilverCounterShowsTheSavedCoins()
	{
		Save.AddSilverCoins(1234);
		ForgetSave();
		Commands.Start();
		Run("frames 3");

		Assert.Equal("1234", Scene<silvercoin_update>().GetComponent<Text>().text);
		Assert.Contains("SilverCoins \"1234\"", Run("screen"));
	}
}
