/*
 * xUnit tests that build a game with Start.Game and check the generated floor, lighting, player
 * movement and sound. Assertions read static state such as Engine.errors, Engine.Objects,
 * GameManager.level and SoundManager.instance, so each test starts by building a fresh game before
 * reading it.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void SceneZeroBuildsFloorZeroWithThePlayerInTheStartRoomAndTheRestDark()
	{
		var game = Start.Game();

		Assert.Empty(Engine.errors);
		Assert.Equal(1, GameManager.level);
		var floor = game.boardScript.getfloor(0);
		// The floor is indexed [row, column], and defaults to 21 rows by 19 columns.
		Assert.Equal((21, 19), (floor.GetLength(0), floor.GetLength(1)));
		var (row, col) = Start.PlayerCell(game);
		Assert.InRange(row, 1, 3);
		Assert.InRange(col, 7, 11);
		for (int r = 0; r < 21; r++)
			for (int c = 0; c < 19; c++)
				Assert.Equal(r > 4 || c < 6 || c > 12, Start.Dark(game, r, c));
	}
}

public class FloorTests
{
	[Theory]
	[InlineData(19)]
	// The start corridor then grows along even columns, toward the last one.
	[InlineData(21)]
	public void AGeneratedFloorIsWalledInWithOneStairsReachableFromTheStartRoom(int columns)
	{
		var folder = Start.NewFolder();
		var game = Start.Game(folder, columns: columns);
		Assert.Empty(Engine.errors);
		var floor = game.boardScript.getfloor(0);

		int stairs = 0;
		for (int r = 0; r < 21; r++)
			for (int c = 0; c < columns; c++)
			{
				if (!Start.Walkable(floor[r, c])) continue;
				if (floor[r, c] == 4) stairs++;
				for (int dr = -1; dr <= 1; dr++)
					for (int dc = -1; dc <= 1; dc++)
						Assert.True(Start.Walkable(floor[r + dr, c + dc]) || floor[r + dr, c + dc] == 1, $"cell {r},{c} is open to {r + dr},{c + dc}");
				// The stairs cell, value 4, needs a path from the player's cell.
				if (floor[r, c] == 4) Assert.NotNull(Start.Way(floor, Start.PlayerCell(game), (r, c)));
			}
		Assert.Equal(1, stairs);
		Assert.Single(Engine.Objects, g => g.tag == "Stairs/Down");
		Assert.True(File.Exists(Path.Combine(folder, "map0.map")));
	}
}

public class PlayerTests
{
	[Fact]
	public void AKeyPressStepsOneTileAndAWallBlocks()
	{
		var game = Start.Game();
		var start = game.player.transform.position;

		Game.Press(KeyCode.S);
		Assert.Equal(start + new Vector3(0, -1, 0), game.player.transform.position);
		// Row 0 is the start room's wall.
		Game.Press(KeyCode.DownArrow);
		Assert.Equal(start + new Vector3(0, -1, 0), game.player.transform.position);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void WhileTwoKeysAreHeldTheLatestPressedWins()
	{
		var game = Start.Game();
		var start = game.player.transform.position;

		Engine.KeyDown(KeyCode.S);
		Engine.Frame();
		Engine.KeyDown(KeyCode.D);
		Start.Frames(20);
		Engine.KeyUp(KeyCode.S);
		Engine.KeyUp(KeyCode.D);
		// The net offset is one step down and one step right, so S stops moving once D is held.
		Start.Frames(Game.FramesPerKey);

		Assert.Equal(start + new Vector3(1, -1, 0), game.player.transform.position);
	}
}

public class SoundTests
{
	[Fact]
	public void MusicPlaysOnStartAndRandomizeSfxPlaysOneClipAtAPitchInRange()
	{
		Start.Game();
		var sound = SoundManager.instance;
		Assert.Contains(sound.musicSource.clip, sound.musicClips);
		Assert.True(sound.musicSource.isPlaying);
		Assert.Equal(sound.vol, sound.musicSource.volume);

		var clips = new[] { new AudioClip(), new AudioClip(), new AudioClip() };
		sound.RandomizeSfx(clips);
		Assert.Contains(sound.fxSource.clip, clips);
		// Both InRange bounds are inclusive.
		Assert.InRange(sound.fxSource.pitch, sound.lowPitchRange, sound.highPitchRange);
		Assert.True(sound.fxSource.isPlaying);
	}
}
