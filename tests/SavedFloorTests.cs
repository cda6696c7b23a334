using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SavedFloorTests
{
	[Fact]
	public void AFloorSavedByOneStartIsLoadedByTheNextWithItsSpawnCellsFromTheFlagLayer()
	{
		var folder = Start.NewFolder();
		PublicMethods.floorFilePath = Path.Combine(folder, "map");
		Assert.False(PublicMethods.loadFloorFile(0));
		var first = Start.Game(folder).boardScript.getfloor(0);
		var file = Path.Combine(folder, "map0.map");
		var saved = File.ReadAllText(file);
		Assert.Equal(first, PublicMethods.getFloorFile(0)[0]);

		var game = Start.Game(folder);
		Assert.Equal(first, game.boardScript.getfloor(0));
		Assert.Equal(saved, File.ReadAllText(file));
		var flags = PublicMethods.getFloorFile(0)[1];
		var spawns = game.boardScript.spawnareas.Concat(game.boardScript.enemies).Select(c => (c[0], c[1])).OrderBy(c => c);
		var flagged = from r in Enumerable.Range(0, 21) from c in Enumerable.Range(0, 19) where flags[r, c] == 2 select (r, c);
		Assert.Equal(flagged, spawns);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void RegenerateRebuildsTheFloorOnScreenUnchanged()
	{
		var game = Start.Game();
		var before = game.boardScript.getfloor(0);
		Game.Press(KeyCode.W);

		game.regenerate = true;
		Engine.Frame();

		Assert.Equal(1, GameManager.level);
		Assert.Equal(before, game.boardScript.getfloor(0));
		Assert.All(game.enemies, e => Assert.Same(game.boardScript.getfloor(0), e.GetComponent<Enemy>().map));
		Assert.Equal(21 * 19, Engine.Objects.Count(g => g.name == "Darkness(Clone)"));
		Assert.Empty(Engine.errors);
	}
}
