/*
 * On enable, dims each map icon whose "travel" plus icon name key is unset, so icon names must
 * match the rock object names.
 */
using UnityEngine;
using UnityEngine.UI;

public class TravelRockMap : MonoBehaviour {

    public GameObject[] icons;

	void OnEnable () {
        for (int i = 0; i < icons.Length; i++)
        {
            if (PlayerPrefs.GetInt("travel" + icons[i].name, 0) == 0)
                icons[i].GetComponent<Image>().color = new Color(0.3f, 0.3f, 0.3f, 0.6f);
            else
                icons[i].GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);

        }
	}
}
