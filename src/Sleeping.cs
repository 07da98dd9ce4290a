/*
 * Sleeeep advances DayNightSurvival's time by sleepTime, which is 0.25 by default.
 */
using UnityEngine;

public class Sleeping : MonoBehaviour
{
	public float sleepTime = 0.25f;

	public void Sleeeep()
	{
		DayNightSurvival.Instance.AddTime(sleepTime);
	}
}
