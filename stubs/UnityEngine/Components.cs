// Stand-in for the Unity engine, not the engine itself: the renderer, camera, animator, physics, audio device and
// scene loading, as src/ uses them. What they show or play is kept on them and logged, so that a run can be read.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Component
	{
		/// <summary>The first camera in the scene tagged "MainCamera".</summary>
		public static Camera main => Engine.Objects.Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
	}

	/// <summary>A blank placeholder for art: its name is what the host draws.</summary>
	public class Sprite : Object { }

	public class SpriteRenderer : Component
	{
		public bool enabled = true;
		public Sprite sprite;
		public int sortingOrder;
	}

	public class Animator : Component
	{
		/// <summary>Every trigger set, in order.</summary>
		public List<string> triggers = new List<string>();
		public void SetTrigger(string name)
		{
			triggers.Add(name);
			Engine.Log(gameObject.name + " at " + transform.position.x + "," + transform.position.y + ": " + name);
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 position => transform.position;
		public void MovePosition(Vector2 position) => transform.position = new Vector3(position.x, position.y, transform.position.z);
	}

	public class Collider2D : Component
	{
		public bool isTrigger;
		public Vector2 offset;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
	}

	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool isPlaying { get; private set; }
		public void Play()
		{
			isPlaying = true;
			Engine.Log(gameObject.name + " plays " + clip?.name + " at volume " + volume + ", pitch " + pitch);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Loads at the end of the frame.</summary>
		public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
	}
}

namespace UnityEngine.Audio
{
	/// <summary>Only gives the namespace that SoundManager imports a type; nothing uses it.</summary>
	public class AudioMixer : Object { }
}
