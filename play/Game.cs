// The engine's part, and no more: builds the prefabs and scene 0 that the editor would hold, runs the frames,
// turns typed keys into key presses and prints what the camera would show, one character a cell.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Game
{
	/// <summary>Frames run after each key press: enough for the step, its pause and the world's turn.</summary>
	public const int FramesPerKey = 40;

	static GameObject Sprite(string name, string picture, int order)
	{
		var g = new GameObject(name);
		var renderer = g.AddComponent<SpriteRenderer>();
		renderer.sprite = new Sprite { name = picture };
		renderer.sortingOrder = order;
		return g;
	}

	static BoxCollider2D Box(GameObject g, bool isTrigger)
	{
		var box = g.AddComponent<BoxCollider2D>();
		// Small enough that the stairs trigger fires only once the player stands on the stairs.
		box.size = new Vector2(.02f, .02f);
		box.isTrigger = isTrigger;
		return box;
	}

	/// <summary>Builds the prefabs and makes scene 0 (a Loader and a SoundManager) the one to load.</summary>
	public static void Build()
	{
		var stairs = Sprite("Stairs", ">", 0);
		Box(stairs, true);
		var enemy = Sprite("Enemy", "E", 2);
		enemy.AddComponent<Enemy>();
		enemy.AddComponent<Animator>();
		enemy.AddComponent<Rigidbody2D>();
		Box(enemy, false);

		var gameManager = new GameObject("GameManager");
		var manager = gameManager.AddComponent<GameManager>();
		var board = gameManager.AddComponent<BoardManager>();
		board.floorTiles = new[] { Sprite("Floor", ".", 0) };
		board.wallTiles = Enumerable.Range(0, 9).Select(i => Sprite("Wall" + i, "#", 0)).ToArray();
		board.enemyTiles = new[] { enemy };
		board.door = Sprite("Door", "+", 0);
		board.darkness = Sprite("Darkness", " ", 3);
		board.debugtile = Sprite("Debug", "?", 0);
		board.stairs = stairs;

		var player = Sprite("Player", "@", 2);
		player.transform.parent = gameManager.transform;
		player.AddComponent<Player>().gameManager = manager;
		player.AddComponent<Animator>();
		player.AddComponent<Rigidbody2D>();
		// The player stands a quarter tile below its row.
		Box(player, false).offset = new Vector2(0, .25f);
		var camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.transform.parent = player.transform;
		camera.transform.localPosition = new Vector3(0, .3f, -10);
		camera.AddComponent<Camera>();

		manager.player = player;
		manager.enemy = enemy;
		manager.rows = 21;
		manager.columns = 19;
		manager.rooms = 15;
		manager.visionrange = 5;
		manager.fogofwar = true;

		var loader = new GameObject("Loader");
		loader.AddComponent<Loader>().gameManager = gameManager;

		var sound = new GameObject("SoundManager");
		var soundManager = sound.AddComponent<SoundManager>();
		soundManager.fxSource = sound.AddComponent<AudioSource>();
		soundManager.musicSource = sound.AddComponent<AudioSource>();
		soundManager.musicClips = new[] { "Music1", "Music2", "Music3" }.Select(n => new AudioClip { name = n }).ToArray();
		soundManager.vol = .5f;

		Engine.scenes = new List<GameObject[]> { new[] { loader, sound } };
	}

	/// <summary>A key press: down for one frame, up, then the frames that the step and the world's turn take.</summary>
	public static void Press(KeyCode key)
	{
		Engine.KeyDown(key);
		Engine.Frame();
		Engine.KeyUp(key);
		for (int i = 0; i < FramesPerKey; i++) Engine.Frame();
	}

	/// <summary>What the camera shows: the topmost visible sprite of each cell around it.</summary>
	public static string Picture()
	{
		var top = new Dictionary<(int, int), SpriteRenderer>();
		foreach (var g in Engine.Objects)
		{
			var renderer = g.GetComponent<SpriteRenderer>();
			if (renderer == null || !renderer.enabled) continue;
			var cell = (Mathf.RoundToInt(g.transform.position.x), Mathf.RoundToInt(g.transform.position.y));
			if (!top.TryGetValue(cell, out var shown) || renderer.sortingOrder >= shown.sortingOrder) top[cell] = renderer;
		}
		var centre = Camera.main.transform.position;
		int cx = Mathf.RoundToInt(centre.x), cy = Mathf.RoundToInt(centre.y);
		var picture = new StringBuilder($"floor {GameManager.level - 1}\n");
		for (int y = cy + 7; y >= cy - 7; y--)
		{
			for (int x = cx - 10; x <= cx + 10; x++) picture.Append(top.TryGetValue((x, y), out var r) ? r.sprite.name : " ");
			picture.Append('\n');
		}
		return picture.ToString();
	}

	static void Main()
	{
		var saves = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Roguelike");
		Directory.CreateDirectory(saves);
		PublicMethods.floorFilePath = Path.Combine(saves, "map");
		Build();
		Engine.LoadScene(0);
		Console.Write(Picture());
		var keys = new Dictionary<int, KeyCode> { ['w'] = KeyCode.W, ['a'] = KeyCode.A, ['s'] = KeyCode.S, ['d'] = KeyCode.D };
		for (int c = Console.Read(); c != -1 && c != 'q'; c = Console.Read())
			if (keys.TryGetValue(c, out var key))
			{
				Press(key);
				Console.Write(Picture());
			}
	}
}
