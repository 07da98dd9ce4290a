/*
 * Switches the scene between day and night from the hour `h` of the `DayNightSurvival` found at
 * Start. Each switch changes the fog colour, toggles `NightObjectGroup` and swaps and restarts the
 * ambient clip.
 */
using UnityEngine;

public class NightManager : MonoBehaviour {

	public Material nigthSkybox;
	public Material daySkybox;
    public DayNightSurvival daytime;
    public AudioSource sndAmbient;
    public AudioClip daySound;
    public AudioClip nightSound;
    public Color fogcolorday;
    public Color fogcolornight;


	public GameObject NightObjectGroup;

	/// <summary>
	/// Starts false, so a night hour on the first frame calls SetNight, while a day hour on the
	/// first frame changes nothing.
	/// </summary>
	bool isNight=false;
	void Start()
	{
        // Overwrites any inspector value, and Update reads `daytime.h` every frame.
        daytime = GameObject.FindObjectOfType<DayNightSurvival>();
	}
	/// <summary>
	/// Day is when h is above 4 and below 22. isNight records night, so each switch runs once
	/// instead of every frame.
	/// </summary>
	void Update()
	{
        
        // Both bounds are exclusive, so h = 4 and h = 22 count as night and h = 4.5 counts as day.
        if (daytime.h > 4 && daytime.h < 22)
        {
            if (isNight)
                SetDay();
        }
        else
        {
            if(!isNight)
                SetNight();
        }
	}

    public void SetNight()
    {
        NightObjectGroup.SetActive(true);
        RenderSettings.fogColor = fogcolornight;
        isNight = true;
        sndAmbient.clip = nightSound;
        sndAmbient.Play();
    }
    public void SetDay()
    {
        
        RenderSettings.fogColor = fogcolorday;
        NightObjectGroup.SetActive(false);
        isNight = false;
        sndAmbient.clip = daySound;
        sndAmbient.Play();
    }

}
