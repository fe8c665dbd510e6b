/*
 * Checks that the splash scene's Introduction still shows Splash at 1.9 seconds and has switched
 * to the Chapters scene by 2.1 seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
	[Fact]
	public void IntroductionOpensChaptersAfterTwoSeconds()
	{
		Player.FreshInstall();
		EngineHost.Scenes["Splash"] = () => new GameObject("Intro").AddComponent<Introduction>();
		EngineHost.Start("Splash");
		EngineHost.Wait(1.9f);
		Assert.Equal("Splash", SceneManager.GetActiveScene().name);
		EngineHost.Wait(0.2f);
		Assert.Equal("Chapters", SceneManager.GetActiveScene().name);
		Assert.Empty(EngineHost.Exceptions);
	}
}
