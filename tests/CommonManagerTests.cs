using UnityEngine;
using Xunit;

public class CommonManagerTests : SceneTest
{
    [Fact]
    public void CoinsAndLevelsAreSaved()
    {
        CommonManager.AddCoins(30);
        CommonManager.RemoveCoins(12);
        Assert.Equal(18, PlayerPrefs.GetInt("CoinCount"));

        CommonManager.AddLevels("Garden", 2);
        CommonManager.UpdateLevels("Garden", 1);
        CommonManager.AddLevels("Garden", 2);
        Assert.Equal("0100", PlayerPrefs.GetString("Garden"));
    }
}
