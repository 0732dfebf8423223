// Stand-in for UnityEngine's animation, audio, textures, materials, renderers, particles, WWW and
// asset bundles. Art is blank: clips have only a length, textures only a size; animation states
// and audio sources advance with game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class TrackedReference
	{
		public static bool operator ==(TrackedReference a, TrackedReference b) { return ReferenceEquals(a, b); }
		public static bool operator !=(TrackedReference a, TrackedReference b) { return !ReferenceEquals(a, b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public static implicit operator bool(TrackedReference r) { return (object)r != null; }
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
	}

	public class AnimationState : TrackedReference
	{
		public string name;
		public AnimationClip clip;
		public float time;
		public float speed = 1f;
		public float weight;
		public int layer;
		public bool enabled;
		public WrapMode wrapMode;
		public float length { get { return clip.length; } }
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> states = new List<AnimationState>();
		public WrapMode wrapMode;
		public AnimationClip clip;

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }
		public void AddClip(AnimationClip clip, string name)
		{
			if (this[name] == null) states.Add(new AnimationState { name = name, clip = clip, wrapMode = clip.wrapMode });
		}
		public AnimationClip GetClip(string name) { return this[name]?.clip; }
		internal void CopyStates(Animation from)
		{
			foreach (AnimationState s in from.states) states.Add(new AnimationState { name = s.name, clip = s.clip, wrapMode = s.wrapMode, speed = s.speed, layer = s.layer });
		}

		public bool isPlaying { get { return states.Any(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }
		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
		public bool Play(string name, PlayMode mode)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			foreach (AnimationState o in states) if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) { o.enabled = false; o.weight = 0f; }
			s.enabled = true; s.weight = 1f;
			return true;
		}
		/// <summary>
		/// These CrossFade overloads switch at once and ignore fadeLength, where Unity fades the
		/// weights over that time.
		/// </summary>
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void CrossFade(string name, float fadeLength, PlayMode mode) { Play(name, mode); }
		public void Blend(string name) { Blend(name, 1f); }
		public void Blend(string name, float targetWeight) { AnimationState s = this[name]; if (s != null) { s.enabled = true; s.weight = targetWeight; } }
		/// <summary>
		/// The weight is set at once and fadeLength is ignored; Unity moves the weight toward the
		/// target over fadeLength seconds.
		/// </summary>
		public void Blend(string name, float targetWeight, float fadeLength) { Blend(name, targetWeight); }
		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0f; } }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0f; } }
		public void Rewind() { foreach (AnimationState s in states) s.time = 0f; }
		public void Rewind(string name) { AnimationState s = this[name]; if (s != null) s.time = 0f; }

		internal static void Advance()
		{
			foreach (Animation a in Engine.SceneObjects.SelectMany(g => g.components.OfType<Animation>()).ToArray())
				foreach (AnimationState s in a.states)
				{
					if (!s.enabled) continue;
					s.time += Time.deltaTime * s.speed;
					WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : a.wrapMode;
					if ((mode == WrapMode.Once || mode == WrapMode.Default) && s.time >= s.length) { s.enabled = false; s.time = 0f; }
					else if (mode == WrapMode.ClampForever && s.time > s.length) s.time = s.length;
					else if ((mode == WrapMode.Loop || mode == WrapMode.PingPong) && s.length > 0f) s.time %= s.length * (mode == WrapMode.PingPong ? 2f : 1f);
				}
		}
	}

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool mute;
		public bool loop;
		public bool playOnAwake = true;
		public float time;
		bool playing;

		public bool isPlaying { get { return playing; } }
		public void Play() { if (clip != null) { playing = true; time = 0f; } }
		public void Stop() { playing = false; time = 0f; }
		public void Pause() { playing = false; }

		internal static void Advance()
		{
			foreach (AudioSource a in Engine.SceneObjects.SelectMany(g => g.components.OfType<AudioSource>()).ToArray())
			{
				if (!a.playing) continue;
				a.time += Time.deltaTime;
				if (a.time >= a.clip.length) { if (a.loop) a.time %= a.clip.length; else a.Stop(); }
			}
		}
	}

	public class Texture : Object
	{
		public int width = 1;
		public int height = 1;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public sealed class MovieTexture : Texture
	{
		public AudioClip audioClip = new AudioClip();
		public float duration = 1f;
		float startedAt = -1f;
		/// <summary>
		/// Always ready in this stub; in Unity a streamed movie may not be ready yet.
		/// </summary>
		public bool isReadyToPlay { get { return true; } }
		public bool isPlaying { get { return startedAt >= 0f && Time.time - startedAt < duration; } }
		public void Play() { startedAt = Time.time; }
		public void Pause() { startedAt = -1f; }
		public void Stop() { startedAt = -1f; }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here; Unity's Shader.Find returns null for a shader it
		/// cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;
		public Color color = new Color(1f, 1f, 1f, 1f);
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; mainTexture = source.mainTexture; color = source.color; }
		/// <summary>
		/// The property name is ignored and the main color always changes; Unity sets only the
		/// named shader property.
		/// </summary>
		public void SetColor(string property, Color value) { color = value; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial = new Material((Shader)null);
		Material own;
		/// <summary>As in Unity, the first use gives this renderer its own copy of the shared material.</summary>
		public Material material { get { return own ?? (own = new Material(sharedMaterial)); } set { own = value; } }
		/// <summary>
		/// Only one material is held: the getter gives a one-element array and the setter keeps
		/// only the first, where Unity keeps every material slot.
		/// </summary>
		public Material[] materials { get { return new[] { material }; } set { if (value.Length > 0) material = value[0]; } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public bool enabled = true;
	}

	public sealed class AssetBundle : Object
	{
		readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		public void Add(string assetName, Object asset) { asset.name = assetName; assets[assetName] = asset; }
		public Object Load(string assetName)
		{
			if (assets.TryGetValue(assetName, out Object o)) return o;
			Debug.Log("AssetBundle " + name + " has no asset '" + assetName + "'");
			return null;
		}
		public Object Load(string assetName, Type type) { Object o = Load(assetName); return type.IsInstanceOfType(o) ? o : null; }
		/// <summary>
		/// The argument is ignored and objects already loaded from the bundle stay usable, unlike
		/// Unity, where true also destroys them.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { assets.Clear(); }
	}

	/// <summary>WWW on local URLs: a registered bundle name yields that bundle, another file is read
	/// (an image as a blank texture), a missing one sets error. Done one frame after it is made.</summary>
	public sealed class WWW : IDisposable
	{
		readonly int readyFrame;
		readonly string path;
		public string url;
		public string error;
		public byte[] bytes = new byte[0];

		public WWW(string url)
		{
			this.url = url;
			readyFrame = Time.frameCount + 1;
			path = url.StartsWith("file://") ? url.Substring(7) : url.StartsWith("file:") ? url.Substring(5) : url;
			string file = Path.GetFileName(path);
			if (Engine.Bundles.ContainsKey(file)) assetBundle = Engine.Bundles[file];
			else if (File.Exists(path)) bytes = File.ReadAllBytes(path);
			else error = "Couldn't open file " + path;
		}

		public bool isDone { get { return Time.frameCount >= readyFrame; } }
		public void Dispose() { }
		public float progress { get { return isDone ? 1f : 0f; } }
		public AssetBundle assetBundle { get; private set; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { return new Texture2D(1, 1) { name = Path.GetFileNameWithoutExtension(path) }; } }
		public MovieTexture movie { get { return error == null ? new MovieTexture { name = Path.GetFileNameWithoutExtension(path) } : null; } }
	}
}
