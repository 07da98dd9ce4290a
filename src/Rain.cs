/*
 * Runs a rain cycle. While on is set, the rain particles follow the camera's x and z at height
 * 195, are stopped and hidden underwater, and the audio plays at full volume; once elapsed reaches
 * timer, emission stops and on clears. While off, the audio is muted until the next timer expires.
 * RandomRain, if it is on the same object, also flips this flag.
 */
using UnityEngine;

public class Rain : MonoBehaviour {

    public Transform trCamera;
    public ParticleSystem prain;
    public ParticleSystem prain2;
    public AudioSource aus;
    public UnderwaterCamera underwater;
    float elapsed = 0;
    public bool on = true;
    public float timer = 0.25f;

    void Awake()
    {
        underwater = FindObjectOfType<UnderwaterCamera>();
        // The int overload excludes the upper bound, so the first spell lasts 30 to 179 whole
        // seconds.
        timer = Random.Range(30, 180);
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (on)
        {
            if (underwater.isUnder)
            {
                prain.Stop();
                prain2.Stop();
                prain.enableEmission = false;
                prain2.enableEmission = false;
                prain.gameObject.SetActive(false);
                
            }
            else
            {
                prain.gameObject.SetActive(true);
                prain.Play();
                prain2.Play();
                prain.enableEmission = true;
                prain2.enableEmission = true;
            }
			prain.transform.position = new Vector3(trCamera.position.x, 195, trCamera.position.z);
            aus.volume = 1;
            if (elapsed >= timer)
            {
                elapsed = 0;
                timer = Random.Range(30, 180);
                prain.enableEmission = false;
                prain2.enableEmission = false;
                on = false;
            }

        }
        else
        {
            if (elapsed >= timer)
            {
                elapsed = 0;
                // Dry spells last 30 to 59 whole seconds, then emission resumes.
                timer = Random.Range(30, 60);
                on = true;
                prain.enableEmission = true;
                prain2.enableEmission = true;
            }
			aus.volume = 0;
        }
    }
}
