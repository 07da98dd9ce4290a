/*
 * Records each built object with its item type in two parallel lists and writes them to
 * PlayerPrefs as BuildN keys, with PX to RZ suffixes for position and rotation. At Start, each
 * saved entry is re-instantiated from its item's prefab and recorded again.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildSaver : MonoBehaviour
{
	static BuildSaver _instance;

	public static BuildSaver Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<BuildSaver>();
			}
			return _instance;
		}
	}

	List<ItemType> types = new List<ItemType>();
	List<Transform> builds = new List<Transform>();

	void Start()
	{
		// BuildCount is re-read on each pass; with no saves it is 0 and nothing is built.
		for (int i = 0; i < PlayerPrefs.GetInt("BuildCount", 0); i++)
		{
			string key = "Build" + i;
			ItemType type = ItemsSetup.Instance.GetType(PlayerPrefs.GetString(key));
			Vector3 pos = new Vector3(PlayerPrefs.GetFloat(key + "PX"), PlayerPrefs.GetFloat(key + "PY"), PlayerPrefs.GetFloat(key + "PZ"));
			Vector3 rot = new Vector3(PlayerPrefs.GetFloat(key + "RX"), PlayerPrefs.GetFloat(key + "RY"), PlayerPrefs.GetFloat(key + "RZ"));
			GameObject go = Instantiate(ItemsSetup.Instance.itemsDictionary[type].prefab, pos, Quaternion.Euler(rot));
			AddBuild(type, go.transform);
		}
	}

	public void AddBuild(ItemType type, Transform build)
	{
		types.Add(type);
		builds.Add(build);
	}

	public void SaveAllBuilds()
	{
		// n counts only live builds, so destroyed ones leave no gap: with builds A, destroyed, B,
		// B is saved as Build1 and BuildCount becomes 2.
		int n = 0;
		for (int i = 0; i < builds.Count; i++)
		{
			if (builds[i] == null)
			{
				continue;
			}
			string key = "Build" + n++;
			Vector3 pos = builds[i].position;
			Vector3 rot = builds[i].rotation.eulerAngles;
			PlayerPrefs.SetString(key, types[i].ToString());
			PlayerPrefs.SetFloat(key + "PX", pos.x);
			PlayerPrefs.SetFloat(key + "PY", pos.y);
			PlayerPrefs.SetFloat(key + "PZ", pos.z);
			PlayerPrefs.SetFloat(key + "RX", rot.x);
			PlayerPrefs.SetFloat(key + "RY", rot.y);
			PlayerPrefs.SetFloat(key + "RZ", rot.z);
		}
		PlayerPrefs.SetInt("BuildCount", n);
	}
}
