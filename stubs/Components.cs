// Stand-ins for the Unity 4 components that only hold state here (sound, animation, particles,
// light, camera, renderers, text), and for WWW reading a local file. Nothing is drawn or played;
// PlayClipAtPoint writes one line to the log. Written from what the game's scripts call.
using System.IO;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip() { }
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public float pitch = 1f;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Engine.Write("PlayClipAtPoint " + clip.name); }
	}

	public class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }
		public bool Play() { isPlaying = true; return true; }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleSystem : Component
	{
		public float startSize = 1f;
		public Color startColor = Color.white;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		Material own_material;
		/// <summary>The renderer's own material, made on first use.</summary>
		public Material material { get { return own_material ??= new Material(); } set { own_material = value; } }
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text = "";
	}

	/// <summary>Reads local files only: a file:// address is done at once, with an error when the file is missing.</summary>
	public class WWW
	{
		public bool isDone { get; private set; }
		public string error { get; private set; }

		WWW(string url)
		{
			string path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
			error = File.Exists(path) ? null : "Couldn't open file " + path;
			isDone = true;
		}

		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
	}
}
