using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
	static bool EnemyWalkable(int kind) => kind == 2 || kind == 3;

	static int Distance(GameManager game, (int, int) from) =>
		Start.Way(game.boardScript.getfloor(GameManager.level - 1), from, Start.PlayerCell(game), EnemyWalkable).Count;

	[Fact]
	public void AnEnemyInSightStepsNearerAlongTheShortestPathAndAttacksWhenNextToThePlayer()
	{
		var folder = Start.NewFolder();
		Start.LoopFloor(folder);
		var game = Start.Game(folder);
		game.fogofwar = false;
		var enemy = game.enemies[0];
		var floor = game.boardScript.getfloor(0);

		for (int d = Distance(game, Start.Cell(enemy)); d > 2; d--)
		{
			game.NewTurn();
			Start.Frames(Game.FramesPerKey);
			Assert.True(EnemyWalkable(floor[Start.Cell(enemy).row, Start.Cell(enemy).col]));
			Assert.Equal(d - 1, Distance(game, Start.Cell(enemy)));
		}
		// The player steps next to the enemy; the world's turn that follows has it attack, not step onto the player.
		var at = Start.Cell(enemy);
		Game.Press(Start.Way(floor, Start.PlayerCell(game), at)[0]);
		Assert.Equal(1, Distance(game, at));
		Assert.Equal(at, Start.Cell(enemy));
		Assert.Contains("EnemyAttack", enemy.GetComponent<Animator>().triggers);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void WithFogOfWarOffEnemiesHuntOnTheFirstTurnOfAFloor()
	{
		var game = Start.Game(fogofwar: false);
		Start.Frames(Game.FramesPerKey);

		Assert.Empty(Engine.errors);
		Assert.Equal(1, GameManager.level);
		for (int i = 0; i < game.enemies.Count; i++)
		{
			var spawn = (game.boardScript.enemies[i][0], game.boardScript.enemies[i][1]);
			Assert.Equal(Distance(game, spawn) - 1, Distance(game, Start.Cell(game.enemies[i])));
		}
	}

	[Fact]
	public void AnEnemyWithNoWayToThePlayerStaysAndTheTurnGoesOn()
	{
		var folder = Start.NewFolder();
		Start.LoopFloor(folder);
		// Walls above and below the spawn cell (12,15) cut it off from the rest of the loop.
		var path = Path.Combine(folder, "map0.map");
		var lines = File.ReadAllLines(path);
		foreach (var row in new[] { 11, 13 })
			lines[1 + row] = string.Join(" ", lines[1 + row].Split(' ').Select((kind, col) => col == 15 ? "1" : kind));
		File.WriteAllLines(path, lines);

		var game = Start.Game(folder, fogofwar: false);
		Start.Frames(Game.FramesPerKey);

		Assert.Empty(Engine.errors);
		Assert.Equal(1, GameManager.level);
		Assert.Equal((12, 15), Start.Cell(game.enemies[0]));
	}

	[Fact]
	public void AnEnemySpawnedDuringPlayGetsTheFloorOnScreen()
	{
		var game = Start.Game();
		// From level 4 on, each turn places an enemy with a chance of level/4 percent: here, always.
		GameManager.level = 400;
		int count = game.enemies.Count;

		game.NewTurn();

		Assert.Equal(count + 1, game.enemies.Count);
		Assert.All(game.enemies, e => Assert.Same(game.boardScript.getfloor(0), e.GetComponent<Enemy>().map));
		Assert.Empty(Engine.errors);
	}
}
