using UnityEngine;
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

	// The main scene launched alone, without the loader scene's object, starts on the start page too.
	[Fact]
	public void GameStartsWithoutTheLoaderScene()
	{
		RulesScene.Fresh();
		MainScene.Load();
		Engine.DestroyNow(GameObject.Find("Preloader"));
		string screen = RulesScene.Run("frames 30", "screen");
		RulesScene.Clear();
		Assert.Contains("<mcStartpageClass>", screen);
		Assert.DoesNotContain("Exception", screen);
	}
}
