using Xunit;

public class GameTests
{
    [Theory]
    [InlineData(89.6f, "01:30")]
    [InlineData(307f, "05:07")]
    [InlineData(0.4f, "00:00")]
    [InlineData(6000f, "100:00")]
    public void FormatTimeShowsTheRoundedTimeAsPaddedMinutesAndSeconds(float timeLeft, string shown)
    {
        var level = new game { timeLeft = timeLeft };
        level.Update();
        Assert.Equal(shown, level.FormatTime());
    }
}
