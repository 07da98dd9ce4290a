// Stand-in of the Unity engine (camera, renderers, meshes, lights, sound, animation, assets): not Unity, only what the game's scripts call.
// Nothing is drawn or heard: each keeps the state the scripts set.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public static Camera main
		{
			get { return (Camera)Engine.Find(typeof(Camera)).FirstOrDefault(c => ((Camera)c).enabled && c.CompareTag("MainCamera")); }
		}

		/// <summary>
		/// The screen point is ignored, and the ray always leaves the camera along its forward
		/// axis; Unity casts the ray through the given pixel.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(transform.position, transform.forward); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720 in this stub; Unity reports the real screen size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;

		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }

		/// <summary>A unit mesh scaled with its object.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		Mesh instance;

		/// <summary>As in Unity, reading it gives this filter its own copy of the assigned mesh, made once.</summary>
		public Mesh mesh
		{
			get
			{
				if (instance == null || instance != sharedMesh)
				{
					instance = new Mesh { name = sharedMesh == null ? "" : sharedMesh.name + " Instance" };
					sharedMesh = instance;
				}
				return instance;
			}
			set { sharedMesh = value; }
		}
	}

	public class Mesh : Object
	{
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public float GetFloat(string propertyName) { return floats.TryGetValue(propertyName, out float value) ? value : 0; }
	}

	public class Sprite : Object
	{
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }

		public string text { get; }
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
		public Color color = Color.white;
	}

	public static class RenderSettings
	{
		public static Color fogColor;
		public static Color ambientLight;
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;

		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;

		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, float> values = new Dictionary<string, float>();
		readonly HashSet<string> triggers = new HashSet<string>();

		public void SetTrigger(string name) { triggers.Add(name); }
		public void SetFloat(string name, float value) { values[name] = value; }
		public float GetFloat(string name) { return values.TryGetValue(name, out float value) ? value : 0; }
		public void SetInteger(string name, int value) { values[name] = value; }
	}

	public class Animation : Behaviour
	{
		string playing;

		public void Play(string animation) { playing = animation; }
		public void CrossFade(string animation) { playing = animation; }
	}
}
