// Stand-in for the Unity engine: only what the scripts call, plus a frame loop on simulated time for the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;

		public static void DontDestroyOnLoad (Object target){
		}
	}

	public class GameObject : Object {
		private List<MonoBehaviour> listComponent = new List<MonoBehaviour>();
		internal float fTime;

		public GameObject (string name){
			this.name = name;
		}

		public T AddComponent<T> () where T : MonoBehaviour, new() {
			T component = new T();
			component.name = name;
			component.gameObject = this;
			listComponent.Add (component);
			component.call ("Awake");
			return component;
		}

		// The host's part: frames of 0.5 simulated seconds, no sleeping, until fSeconds have passed (at least one).
		public void RunFrames (float fSeconds){
			float fEnd = fTime + fSeconds;
			do {
				fTime += 0.5f;
				foreach (MonoBehaviour component in listComponent.ToArray ()) {
					component.frame ();
				}
			} while (fTime < fEnd);
		}
	}

	public class MonoBehaviour : Object {
		internal GameObject gameObject;
		private bool bStarted;
		private List<Routine> listRoutine = new List<Routine>();

		private class Routine {
			public string methodName;
			public IEnumerator enumerator;
			public float fWakeTime;
		}

		internal object call (string methodName){
			MethodInfo method = GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return method == null ? null : method.Invoke (this, null);
		}

		public void StartCoroutine (string methodName){
			Routine routine = new Routine { methodName = methodName, enumerator = (IEnumerator)call (methodName) };
			if (resume (routine)) {
				listRoutine.Add (routine);
			}
		}
		public void StopCoroutine (string methodName){
			listRoutine.RemoveAll (routine => routine.methodName == methodName);
		}

		// Runs the routine to its next yield; false once it has ended.
		private bool resume (Routine routine){
			if (routine.enumerator.MoveNext () == false) {
				return false;
			}
			WaitForSeconds wait = routine.enumerator.Current as WaitForSeconds;
			routine.fWakeTime = gameObject.fTime + (wait == null ? 0f : wait.fSeconds);
			return true;
		}

		// One frame: Start once before the first Update, then Update, then the coroutines whose wait has run out.
		internal void frame (){
			if (bStarted == false) {
				bStarted = true;
				call ("Start");
			}
			call ("Update");
			foreach (Routine routine in listRoutine.ToArray ()) {
				if (routine.fWakeTime <= gameObject.fTime && resume (routine) == false) {
					listRoutine.Remove (routine);
				}
			}
		}
	}

	public class WaitForSeconds {
		internal float fSeconds;

		public WaitForSeconds (float seconds){
			fSeconds = seconds;
		}
	}

	public static class Debug {
		public static void Log (object message){
			Console.WriteLine (message);
		}
	}

	public static class Random {
		// max is exclusive; min is returned when max equals min.
		public static int Range (int min, int max){
			return System.Random.Shared.Next (min, max);
		}
	}

	public enum ScreenOrientation { Portrait }

	public static class Screen {
		public static ScreenOrientation orientation;
	}
}
