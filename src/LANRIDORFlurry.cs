/*
 * Forwards an analytics event with one key/value parameter to Flurry.Instance.LogEvent;
 * pSetEventKeyVal uses the key as the event name too.
 */
using System.Collections.Generic;
using Analytics;
using UnityEngine;

public class LANRIDORFlurry : MonoBehaviour
{
	public void pSetEventKeyVal(string key, string value)
	{
		pSetEventNameKeyVal(key, key, value);
	}

	public void pSetEventNameKeyVal(string eventName, string key, string value)
	{
		Flurry.Instance.LogEvent(eventName, new Dictionary<string, string> { { key, value } });
	}
}
