// Stand-in for the Unity engine's objects, assets and GL drawing (the host is not rebuilt): assets carry
// what the game reads of them, audio keeps its play time on the frame clock, and drawing calls only count.
using System;

namespace UnityEngine
{
	public class Object
	{
		public string name;
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Transform parent;
	}

	public class MonoBehaviour : Component
	{
	}

	public class GameObject : Object
	{
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			return c;
		}
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
	}

	public class Font : Object
	{
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioListener : Component
	{
	}

	/// <summary>Plays nothing; isPlaying holds for the clip's length in game time, or while looping.</summary>
	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake;
		public float pitch = 1f;
		public float volume = 1f;
		private bool m_playing;
		private float m_start;
		private float m_time;

		public float time
		{
			get { return m_playing ? Time.time - m_start : m_time; }
			set { m_time = value; m_start = Time.time - value; }
		}

		public bool isPlaying
		{
			get { return m_playing && clip != null && (loop || Time.time - m_start < clip.length); }
		}

		public void Play() { m_start = Time.time - m_time; m_playing = true; }
		public void Pause() { m_time = time; m_playing = false; }
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public static int passes;
		public void SetPass(int pass) { passes++; }
	}

	/// <summary>Counts the draw calls instead of drawing.</summary>
	public static class GL
	{
		public const int TRIANGLES = 4;
		public static int batches, vertices;
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadPixelMatrix(float left, float right, float bottom, float top) { }
		public static void MultMatrix(Matrix4x4 m) { }
		public static void Begin(int mode) { batches++; }
		public static void End() { }
		public static void Color(Color c) { }
		public static void TexCoord2(float x, float y) { }
		public static void Vertex3(float x, float y, float z) { vertices++; }
	}
}
