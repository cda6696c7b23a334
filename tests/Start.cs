using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as play/ does: the same prefabs and scene 0, with map files in a folder of the test's own.</summary>
static class Start
{
	public static string NewFolder() => Directory.CreateTempSubdirectory("roguelike").FullName;

	public static GameManager Game(string folder = null, bool fogofwar = true, int columns = 19)
	{
		Engine.Reset();
		GameManager.level = 0;
		PublicMethods.floorFilePath = Path.Combine(folder ?? NewFolder(), "map");
		global::Game.Build();
		var manager = Engine.scenes[0][0].GetComponent<Loader>().gameManager.GetComponent<GameManager>();
		manager.fogofwar = fogofwar;
		manager.columns = columns;
		Engine.LoadScene(0);
		return GameManager.instance;
	}

	public static (int row, int col) PlayerCell(GameManager game) => Cell(game.player, .25f);

	public static (int row, int col) Cell(GameObject g, float below = .3f) =>
		(Mathf.RoundToInt(g.transform.position.y + below), Mathf.RoundToInt(g.transform.position.x));

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++) Engine.Frame();
	}

	public static bool Dark(GameManager game, int row, int col) => !game.boardScript.invision(row, col, false)[0];

	/// <summary>
	/// Writes floor 0 as a map file: the start room, its door at (4,9), and a square loop of corridors, rows 5 to 15
	/// and columns 9 to 15, with the stairs above its corner at (16,9); walls elsewhere. Its one spawn cell is (12,15).
	/// </summary>
	public static void LoopFloor(string folder)
	{
		var kinds = new int[21, 19];
		for (int r = 0; r < 21; r++)
			for (int c = 0; c < 19; c++)
				kinds[r, c] = r >= 1 && r <= 3 && c >= 7 && c <= 11 || (c == 9 || c == 15) && r >= 5 && r <= 15 || (r == 5 || r == 15) && c >= 9 && c <= 15 ? 2 : 1;
		kinds[4, 9] = 3;
		kinds[16, 9] = 4;
		var flags = new int[21, 19];
		flags[12, 15] = 2;
		string Layer(int[,] layer) => string.Concat(Enumerable.Range(0, 21).Select(r => string.Join(" ", Enumerable.Range(0, 19).Select(c => layer[r, c])) + "\n"));
		File.WriteAllText(Path.Combine(folder, "map0.map"), "21 19\n" + Layer(kinds) + Layer(flags));
	}

	public static bool Walkable(int kind) => kind == 2 || kind == 3 || kind == 4;

	/// <summary>The shortest way over walkable cells (the player's, by default), from one cell to another, as the directions to step.</summary>
	public static List<KeyCode> Way(int[,] floor, (int row, int col) from, (int row, int col) to, Func<int, bool> walkable = null)
	{
		walkable ??= Walkable;
		var came = new Dictionary<(int, int), ((int, int) cell, KeyCode key)>();
		var queue = new Queue<(int row, int col)>();
		queue.Enqueue(from);
		came[from] = (from, KeyCode.W);
		var steps = new[] { (1, 0, KeyCode.W), (-1, 0, KeyCode.S), (0, -1, KeyCode.A), (0, 1, KeyCode.D) };
		while (queue.Count > 0 && !came.ContainsKey(to))
		{
			var (r, c) = queue.Dequeue();
			foreach (var (dr, dc, key) in steps)
				if (walkable(floor[r + dr, c + dc]) && came.TryAdd((r + dr, c + dc), ((r, c), key))) queue.Enqueue((r + dr, c + dc));
		}
		var way = new List<KeyCode>();
		if (!came.ContainsKey(to)) return null;
		for (var cell = to; cell != from; cell = came[cell].cell) way.Insert(0, came[cell].key);
		return way;
	}
}
