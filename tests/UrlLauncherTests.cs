using Launcher.Functions;
using Xunit;

public class UrlLauncherTests
{
    [Fact]
    public void OpenHandsAWebLinkToTheSystem()
    {
        // xdg-open runs the program in BROWSER in place of a browser; echo only prints the link.
        Environment.SetEnvironmentVariable("BROWSER", "echo");
        Assert.True(UrlLauncher.Open("  https://example.com/news  "));
    }

    [Theory]
    [InlineData(null)]
    [InlineData("")]
    [InlineData("   ")]
    [InlineData("example.com/news")]
    [InlineData("ftp://example.com/file")]
    public void OpenRefusesWhatIsNotAWebLink(string value)
    {
        Assert.False(UrlLauncher.Open(value));
    }
}
