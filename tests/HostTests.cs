using Xunit;

public class HostTests
{
	// Each scene of the example starts, validates every object and runs frames without an error.
	[Theory]
	[InlineData("menu")]
	[InlineData("game")]
	[InlineData("fbtest")]
	public void SceneStartsAndRuns(string scene)
	{
		Scene.Load(scene);
		UnityEngine.EngineLoop.Frames(60);
		Scene.NoErrors();
	}
}
