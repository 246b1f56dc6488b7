using UnityEngine;
using Xunit;

public class SplashTests
{
	[Fact]
	public void StartUpShowsTheVersion()
	{
		Harness.Start();
		Harness.Until(() => VersionInfoLoader.Instance != null && VersionInfoLoader.Instance.VersionInfoAvailable);
		Assert.Contains(ConfigSettings.Instance.GetVersion(), Harness.Screen);
	}
}
