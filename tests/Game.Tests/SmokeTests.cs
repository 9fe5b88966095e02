using UnityEngine;
using Xunit;

public class SmokeTests
{
	[Fact]
	public void SceneRuns()
	{
		using(Scene s = new Scene())
		{
			s.Run(1);
			Assert.Equal(s.player, GameManager.Player);
		}
	}
}
