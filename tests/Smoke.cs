using Xunit;
public class Smoke : GameTest
{
    [Fact]
    public void Builds() => Assert.Equal("100$", S.MoneyLabel.text);
}
