using System.Linq;
using UnityEngine;
using Xunit;

public class StairsTests
{
	[Fact]
	public void TakingTheStairsBuildsTheNextFloorWithThePlayerInItsStartRoom()
	{
		var game = Start.Game();
		var floor = game.boardScript.getfloor(0);
		var stairs = (from r in Enumerable.Range(0, 21) from c in Enumerable.Range(0, 19) where floor[r, c] == 4 select (r, c)).Single();

		foreach (var key in Start.Way(floor, Start.PlayerCell(game), stairs)) Game.Press(key);

		Assert.Equal(2, GameManager.level);
		Assert.Same(game, GameManager.instance);
		Assert.Single(Engine.Objects, g => g.GetComponent<GameManager>() != null);
		var next = game.boardScript.getfloor(1);
		Assert.NotNull(next);
		var (row, col) = Start.PlayerCell(game);
		Assert.InRange(row, 1, 3);
		Assert.InRange(col, 7, 11);
		Assert.All(game.enemies, e => Assert.Equal(2, next[Start.Cell(e).row, Start.Cell(e).col]));
		Assert.All(game.boardScript.spawnareas, c => Assert.Equal(2, next[c[0], c[1]]));
		Game.Press(KeyCode.S);
		Assert.Equal((row - 1, col), Start.PlayerCell(game));
		Assert.Empty(Engine.errors);
	}
}
