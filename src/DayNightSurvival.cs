/*
 * Runs a day-night cycle from stime, an angle that advances by speed degrees per second and wraps
 * at 360. Each frame, the angle plus offsetDayInGrad gives the hour and minute, and the Day
 * counter on GameController goes up when the hour wraps. Unless disable is set, the same angle
 * rotates the sun and blends the light, ambient and skybox colours.
 */
using UnityEngine;

public class DayNightSurvival : MonoBehaviour
{
	private static DayNightSurvival _instance;

	public static DayNightSurvival Instance
	{
		get
		{
			if (_instance == null)
				_instance = GameObject.FindObjectOfType<DayNightSurvival>();

			return _instance;
		}
	}
	public bool disable = false;
	public float stime = 0;
    public Color colorDay = Color.white;
    public Color colorNight = Color.black;
    public Color colorAmbDay = Color.white;
    public Color colorAmbNight = Color.black;

    public float speed = 10.0f;
    public float time = 1f;
    public int offsetDayInGrad = 180;
    public Light sun;
    public Material skybox;

    public int h;
    public int m;
    int previousHour;
    Color sunColor;
    float rx;
	float ry;
    Color ambColor;
	bool oneshot;

	void Awake()
	{
		rx=transform.rotation.eulerAngles.x;
		ry=transform.rotation.eulerAngles.y;
	}

	public void AddTime(float days)
	{
		// One day is 360 units, and only a single 360 is subtracted.
		stime+=days*360;
		if (stime>360)
		{
			stime-=360;
		}
		
	}

    // Update is called once per frame
    void Update()
    {
		stime+=Time.deltaTime*speed;
		if (stime>360)
			stime=0;
        previousHour = h;
        // With stime 90 and an offset of 180 the angle is 270, giving hour 18 and minute 0; each
        // whole degree is 4 minutes.
        h=(int)(((int)(stime+offsetDayInGrad)%360)/15f);
		m=(int)((((int)(stime+offsetDayInGrad)%360)/15f)*60f)-h*60;
		// The hour only drops on wrap-around, for example from 23 to 0.
		if (previousHour>h)
		{
			GameController.Instance.Day++;
		}
		if (disable == false)
		{
				
				// time is 1 at stime 0 or 360 and 0 at stime 180; stime 90 gives 0.5.
				time = Mathf.Abs((stime-180)/180);
				transform.rotation = Quaternion.Euler(rx,ry, stime);
				sun.intensity = time;
				sunColor = colorDay * (time)+ colorNight *(1-time);
				sun.color = sunColor;
				ambColor = colorAmbDay * (time) + colorAmbNight * (1-time);
				RenderSettings.ambientLight = ambColor;
				// Exposure ranges from 0.2 at time 0 up to 1.0 at time 1.
				skybox.SetFloat("_Exposure", 0.2f + 0.8f*time);
			
		}
	}
}
