// Stand-in for the Unity engine: scripts, coroutines and the host's frame loop; not the engine's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine {

	public class MonoBehaviour : Component {
		internal bool awoken;
		internal bool started;

		internal void Awaken(){
			if(awoken || destroyed)
				return;
			awoken = true;
			Call("Awake");
		}

		internal void Call(string message){
			MethodInfo m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			if(m != null)
				m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		// Runs the coroutine at once to its first yield.
		public Coroutine StartCoroutine(IEnumerator routine){
			Coroutine c = new Coroutine{ routine = routine, owner = this };
			Host.coroutines.Add(c);
			c.Step();
			return c;
		}

		public void StopAllCoroutines(){
			foreach(Coroutine c in Host.coroutines)
				if(ReferenceEquals(c.owner, this))
					c.done = true;
		}

		internal override void Gone(){
			StopAllCoroutines();
			if(awoken && !destroyed)
				Call("OnDestroy");
			base.Gone();
		}
	}

	public class Coroutine {
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal bool done;
		private object wait;
		private int frame;
		private double until;

		internal void Step(){
			if(!routine.MoveNext()){
				done = true;
				return;
			}
			wait = routine.Current;
			frame = Host.frame;
			if(wait is WaitForSeconds w)
				until = Time.time + w.seconds;
		}

		internal bool Due(){
			if(wait is WaitForSeconds)
				return Time.time >= until - 1e-4;
			if(wait is Coroutine c)
				return c.done;
			return Host.frame > frame;
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds){ this.seconds = seconds; }
	}

	/// <summary>
	/// The host's part of the engine, not engine API: the frame loop, the clock and the screen print.
	/// </summary>
	public static class Host {
		public const float step = 0.05f;
		internal static List<GameObject> roots = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static int frame;

		// One frame: Start where due, then Update, then the coroutines that are due.
		public static void Frame(){
			frame++;
			MonoBehaviour[] scripts = Object.FindObjectsOfType<MonoBehaviour>();
			foreach(MonoBehaviour s in scripts){
				if(!s.started && s != null && s.gameObject.activeInHierarchy){
					s.started = true;
					s.Call("Start");
				}
			}
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach(MonoBehaviour s in scripts)
				if(s != null && s.gameObject.activeInHierarchy)
					s.Call("Update");
			foreach(Coroutine c in coroutines.ToArray())
				if(!c.done && c.Due())
					c.Step();
			coroutines.RemoveAll(c => c.done);
		}

		public static void Run(float seconds){
			for(int i = 0;i < Math.Round(seconds / step);i++)
				Frame();
		}

		// Each active object, indented under its parent, with its world position and any text.
		public static string Screen(){
			StringBuilder screen = new StringBuilder();
			foreach(GameObject go in roots)
				Print(go, "", screen);
			return screen.ToString();
		}

		private static void Print(GameObject go, string indent, StringBuilder screen){
			if(!go.activeSelf)
				return;
			Text t = go.GetComponent<Text>();
			screen.AppendLine(indent + go.name + " " + go.transform.position + (t != null ? " \"" + t.text + "\"" : ""));
			foreach(Transform child in go.transform.children)
				Print(child.gameObject, indent + "  ", screen);
		}

		// Empties the scene and the clock, so that a new scene can be built.
		public static void Reset(){
			foreach(GameObject go in roots.ToArray())
				Object.Destroy(go);
			coroutines.Clear();
			Time.timeScale = 1f;
			Application.quitRequested = false;
		}
	}
}
