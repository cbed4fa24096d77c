using Xunit;

public class SmokeTests
{
    [Fact]
    public void NewPlayerGoesIntoOnboarding()
    {
        GameData data = Play.NewPlayer();
        Commands.Wait(6f);
        Assert.True(data.isOnBoardingLevel);
        Assert.Contains("OnBoardingBarTab", Commands.Screen());
    }
}
