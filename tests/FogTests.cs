using UnityEngine;
using Xunit;

public class FogTests
{
	[Fact]
	public void TheRaysReachAsFarAsTheVisionRangeAndStopAtWalls()
	{
		var folder = Start.NewFolder();
		Start.LoopFloor(folder);
		var game = Start.Game(folder);

		Game.Press(KeyCode.W);
		Game.Press(KeyCode.W);

		Assert.Equal((4, 9), Start.PlayerCell(game));
		Assert.False(Start.Dark(game, 4 + game.visionrange, 9));
		Assert.True(Start.Dark(game, 4 + 2 * game.visionrange, 9));
		Assert.True(Start.Dark(game, 2, 13));

		game.fogofwar = false;
		game.NewTurn();
		for (int r = 0; r < 21; r++)
			for (int c = 0; c < 19; c++)
				Assert.False(Start.Dark(game, r, c));
		Assert.Empty(Engine.errors);
	}
}
