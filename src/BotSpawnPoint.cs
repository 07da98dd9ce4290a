/*
 * Holds the bots of one spawn point, and a static list of all bots.
 */
using System.Collections.Generic;
using UnityEngine;

public class BotSpawnPoint : MonoBehaviour
{
	public static List<GameObject> allBots = new List<GameObject>();
	public List<GameObject> bots = new List<GameObject>();
}
