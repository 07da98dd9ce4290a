using UnityEngine;

public class RandomRain : MonoBehaviour {

    private float t = 0;
    Rain rain;
    public float timer = 60;

    void Awake()
    {
        rain = GetComponent<Rain>();
    }

    void Update()
    {
        t += Time.deltaTime;
        if (t > timer)
        {
            t = 0;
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
