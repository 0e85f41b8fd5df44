// Stand-in for the Unity engine's camera, canvas, renderers, materials, sound, animation and
// particles: the members the game's scripts use. Nothing is drawn or heard; sounds, animator
// triggers and movies are recorded through Device.Record for the host to print.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;
		/// <summary>The first enabled camera on an active object tagged MainCamera.</summary>
		public static Camera main { get { return Engine.SceneObjects().Where(g => g.activeInHierarchy && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); } }
		float setAspect;
		/// <summary>The screen's width over height unless set.</summary>
		public float aspect { get { return setAspect > 0 ? setAspect : (float)Screen.width / Screen.height; } set { setAspect = value; } }
		float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }
		/// <summary>
		/// Every camera is treated as orthographic and unrotated here: the orthographic flag and
		/// the camera's rotation are ignored. Unity instead projects through the camera's full
		/// transform, and for a perspective camera it takes z as the distance in front of the
		/// camera.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (s.x - Screen.width / 2f) * UnitsPerPixel, p.y + (s.y - Screen.height / 2f) * UnitsPerPixel, p.z + s.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 p = transform.position;
			return new Vector3((w.x - p.x) / UnitsPerPixel + Screen.width / 2f, (w.y - p.y) / UnitsPerPixel + Screen.height / 2f, w.z - p.z);
		}
	}

	public class Canvas : Behaviour
	{
		public Camera worldCamera;
		public int sortingOrder;
	}

	public static class RectTransformUtility
	{
		/// <summary>
		/// This always returns true, and a null camera falls back to Camera.main. In Unity, a null
		/// camera means a Screen Space Overlay canvas, so the screen point is used directly, and
		/// the method returns false when the point cannot reach the rect's plane.
		/// </summary>
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			Vector3 world = (cam ?? Camera.main).ScreenToWorldPoint(screenPoint);
			localPoint = rect.InverseTransformPoint(world);
			return true;
		}
	}

	public class Renderer : Behaviour
	{
		Material mat;
		public Material material { get { return mat ?? (mat = new Material((Shader)null)); } set { mat = value; } }
		public Material[] materials { get { return new[] { material }; } set { if (value.Length > 0) material = value[0]; } }
		public int sortingOrder;
		/// <summary>A unit square under the object's scale.</summary>
		public Bounds bounds { get { return new Bounds { center = transform.position, size = transform.lossyScale }; } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		internal Vector3[] points = new Vector3[0];
		public bool useWorldSpace = true;
		public float startWidth, endWidth;
		public int positionCount { get { return points.Length; } set { Array.Resize(ref points, value); } }
		public void SetVertexCount(int count) { positionCount = count; }
		public void SetPosition(int index, Vector3 position) { points[index] = position; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		/// <summary>
		/// The colors are dropped in this stub; Unity stores them as the line's start and end
		/// colors.
		/// </summary>
		public void SetColors(Color start, Color end) { }
	}

	public class Shader : Object
	{
		/// <summary>
		/// A shader with the given name is always made here; Unity returns null when no shader has
		/// that name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object { public int width = 64, height = 64; }
	public class Texture2D : Texture { }

	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;
		public Vector2 mainTextureOffset, mainTextureScale = new Vector2(1, 1);
		public int renderQueue = 2000;
		Material() { }
		public Material(Shader shader) { this.shader = shader; name = shader == null ? "Default" : shader.name; }
		public void SetTextureOffset(string property, Vector2 offset) { mainTextureOffset = offset; }
		public void SetTextureScale(string property, Vector2 scale) { mainTextureScale = scale; }
	}

	public class Sprite : Object
	{
		Texture2D tex;
		public Texture2D texture { get { return tex ?? (tex = new Texture2D { name = name }); } }
	}

	/// <summary>A blank clip one second long.</summary>
	public class AudioClip : Object { public float length = 1f; }

	public static class AudioListener
	{
		static float vol = 1f;
		public static float volume { get { return vol; } set { vol = value; Device.Record("volume " + value); } }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		float endTime = -1f;
		public void Play()
		{
			endTime = Time.time + (clip == null ? 0 : clip.length);
			Device.Record("sound " + name + " play " + (clip == null ? "none" : clip.name) + (loop ? " (loop)" : ""));
		}
		public void Stop() { if (endTime >= 0) Device.Record("sound " + name + " stop"); endTime = -1f; }
		public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
		public void PlayOneShot(AudioClip c, float scale) { Device.Record("sound " + name + " oneshot " + (c == null ? "none" : c.name)); }
	}

	public class RuntimeAnimatorController : Object { }

	/// <summary>Triggers and parameters are recorded; `events` ("0.5:Method|2:Other") stands for the clip's animation events, sent after the animator is enabled.</summary>
	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public string events;
		public float speed = 1f;
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		List<KeyValuePair<float, string>> pending = new List<KeyValuePair<float, string>>();
		float playTime;

		void OnEnable()
		{
			playTime = 0;
			pending = string.IsNullOrEmpty(events) ? new List<KeyValuePair<float, string>>() : events.Split('|')
				.Select(e => e.Split(':')).Select(p => new KeyValuePair<float, string>(float.Parse(p[0], System.Globalization.CultureInfo.InvariantCulture), p[1])).ToList();
		}
		void Update()
		{
			playTime += Time.deltaTime * speed;
			foreach (KeyValuePair<float, string> e in pending.ToArray())
				if (e.Key <= playTime && pending.Remove(e)) gameObject.SendMessage(e.Value, SendMessageOptions.DontRequireReceiver);
		}
		public void SetTrigger(string trigger) { parameters[trigger] = true; Device.Record("animator " + name + " trigger " + trigger); }
		public void ResetTrigger(string trigger) { parameters.Remove(trigger); }
		public void SetBool(string key, bool value) { parameters[key] = value; Device.Record("animator " + name + " " + key + "=" + value); }
	}

	public class AnimationClip : Object { public float length = 1f; }

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		float endTime = -1f;
		public bool isPlaying { get { return Time.time < endTime; } }
		public bool Play() { endTime = Time.time + (clip == null ? 1f : clip.length); Device.Record("animation " + name + " play"); return true; }
		public void Stop() { endTime = -1f; }
	}

	public class ParticleSystem : Component
	{
		public float emissionRate = 10f;
		public Color startColor = Color.white;
		public bool loop = true;
	}

	public enum FullScreenMovieControlMode { CancelOnInput, Hidden }
	public enum FullScreenMovieScalingMode { None, AspectFit, Fill }

	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Device.Record("movie " + path);
			return true;
		}
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) { return PlayFullScreenMovie(path, bgColor, controlMode, FullScreenMovieScalingMode.AspectFit); }
	}
}
