/*
 * Flips the sibling Rain's on flag whenever elapsed exceeds timer. The next spell then lasts 20–60
 * s if rain is now on, or 60–240 s if it is off.
 */
using UnityEngine;

public class RandomRain : MonoBehaviour {

    private float elapsed = 0;
    Rain rain;
    public float timer = 60;

    void Awake()
    {
        rain = GetComponent<Rain>();
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed > timer)
        {
            elapsed = 0;
            rain.on = !rain.on;
            if(rain.on)
            {
                timer = Random.Range(20f, 60f);
            }
            else
            {
                timer = Random.Range(60f, 240f);
            }
        }
    }
}
