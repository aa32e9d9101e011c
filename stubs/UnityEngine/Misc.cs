// Stand-in for the Unity engine (not Unity's code): input, time, preferences, scenes, resources and the
// small components. No rendering and no sound: renderers, cameras and audio only keep their values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { A, C, D, S, W, X, Z, UpArrow, DownArrow, LeftArrow, RightArrow }

	public static class Input
	{
		public static bool GetKey(KeyCode key) { return Engine.s_Held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return Engine.s_Held.Contains(key) && !Engine.s_WasHeld.Contains(key); }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}

	// Kept in memory for the run.
	public static class PlayerPrefs
	{
		public static bool HasKey(string key) { return Engine.s_Prefs.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { return Engine.s_Prefs.TryGetValue(key, out int v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Engine.s_Prefs[key] = value; }
	}

	public static class Application
	{
		public static int loadedLevel => Engine.s_Level;
		public static void LoadLevel(int index) { Engine.Load(index); }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Engine.s_Resources.TryGetValue(path, out Object o) ? o : null; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public class Camera : Behaviour
	{
		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
	}

	// Alive while it plays its duration, from when it is enabled.
	public class ParticleSystem : Component
	{
		public float duration = 1f;
		float m_Start;

		void OnEnable() { m_Start = Engine.s_Now; }
		/// <summary>
		/// withChildren is ignored here, and only this system's own duration counts; Unity also
		/// checks child systems when it is true.
		/// </summary>
		public bool IsAlive(bool withChildren = true) { return Engine.s_Now - m_Start < duration; }
	}

	public class Material
	{
		public Color color = new Color(1f, 1f, 1f, 1f);
	}

	public class SkinnedMeshRenderer : Component
	{
		Material m_Material = new Material();

		public Material material => m_Material;

		internal override void OnClone()
		{
			base.OnClone();
			m_Material = new Material { color = m_Material.color };
		}
	}

	public class AudioClip : Object { }
	public class Sprite : Object { }
	public class Canvas : Behaviour { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying never goes back to false in this stub; in Unity it does once the clip ends or
		/// is stopped.
		/// </summary>
		public void Play() { isPlaying = true; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public RequireComponent(Type type) { }
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}

	public class Text : Behaviour
	{
		public string text;
	}
}
