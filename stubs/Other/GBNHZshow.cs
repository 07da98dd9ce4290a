// Stand-in of the ad service: ads are not rebuilt; it says in the log that an ad would show now, and the game goes on.
using UnityEngine;

public class GBNHZshow
{
	static GBNHZshow instance;

	public static GBNHZshow Instance
	{
		get
		{
			if (instance == null) instance = new GBNHZshow();
			return instance;
		}
	}

	public void ShowNow()
	{
		Debug.Log("Ad: an ad would show now");
	}
}
