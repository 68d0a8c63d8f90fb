// Stand-in for the Unity engine: values, clock, chance, input, log, sound and art placeholders; not the engine's code.
using System;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z){ this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero{ get{ return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one{ get{ return new Vector3(1f, 1f, 1f); } }
		public static Vector3 operator +(Vector3 a, Vector3 b){ return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b){ return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float f){ return new Vector3(a.x * f, a.y * f, a.z * f); }
		public static float Distance(Vector3 a, Vector3 b){
			Vector3 d = a - b;
			return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}
		public override string ToString(){ return FormattableString.Invariant($"({x:0.#}, {y:0.#}, {z:0.#})"); }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a){ this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public static class Time {
		public static float deltaTime;
		public static float timeScale = 1f;
		/// <summary>
		/// Internal here, unlike Unity, where any script can read Time.time.
		/// </summary>
		internal static double time;
	}

	public static class Random {
		private static System.Random draws = new System.Random();
		public static void InitState(int seed){ draws = new System.Random(seed); }
		public static int Range(int min, int max){ return draws.Next(min, max); }
		public static float Range(float min, float max){ return min + (float)draws.NextDouble() * (max - min); }
	}

	public static class Input {
		public static Vector3 mousePosition;
	}

	public static class Debug {
		public static void LogError(object message){ Console.WriteLine("error: " + message); }
	}

	public static class Application {
		public static bool quitRequested;
		/// <summary>
		/// Only sets a flag here; in Unity, Quit closes the running player.
		/// </summary>
		public static void Quit(){ quitRequested = true; }
	}

	public class Sprite : Object {}

	public class AudioClip : Object {}

	public class Canvas : Component {
		public float scaleFactor = 1f;
	}

	// The stand-in's speaker prints what it plays.
	public class AudioSource : Component {
		public float volume = 1f;
		public bool loop;
		public AudioClip clip;
		public void PlayOneShot(AudioClip clip){ Console.WriteLine("sound: " + clip.name + " at " + volume.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
		public void Play(){ PlayOneShot(clip); }
		public void Stop(){ Console.WriteLine("sound: " + name + " stops"); }
	}
}
