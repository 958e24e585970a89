using Xunit;

public class StartTests
{
	// Start-up: the loader hands over to the start page, whose buttons show; config and strings are read.
	[Fact]
	public void GameStartsOnTheStartPage()
	{
		HostRun run = HostRun.Play("screen\nquit\n");
		string screen = run.After("screen");
		Assert.Contains("<mcStartpageClass>", screen);
		Assert.Contains("btPlay", screen);
		Assert.DoesNotContain("Exception", run.Errors);
	}
}
