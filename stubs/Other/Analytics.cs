// Stand-in of the Flurry analytics plug-in (namespace Analytics): it would send events to the analytics service;
// this one keeps them and writes each to the log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Analytics
{
	public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T instance;

		public static T Instance
		{
			get
			{
				if (instance == null)
				{
					instance = FindObjectOfType<T>();
					if (instance == null) instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
				return instance;
			}
		}
	}

	public class Flurry : MonoSingleton<Flurry>
	{
		public readonly List<string> events = new List<string>();

		void Keep(string line)
		{
			events.Add(line);
			Debug.Log("Analytics: " + line);
		}

		public void BeginLogEvent(string eventName) { Keep("begin " + eventName); }

		public void EndLogEvent(string eventName) { Keep("end " + eventName); }

		public void LogEvent(string eventName, Dictionary<string, string> parameters)
		{
			Keep(eventName + " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)));
		}
	}
}
