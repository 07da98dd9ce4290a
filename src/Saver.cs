/*
 * Autosaves on a timer. While isSaving is set, timer counts up to timeToSave and then saves all
 * items and builds and starts the Save coroutine. Instance finds an existing Saver or creates an
 * "AutoSaver" object with one.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class Saver : MonoBehaviour
{
    private static Saver _instance;

    public bool isSaving = false;
    public Image fillArea;
    public GameObject indicator;
    private float timer = 0;
    private float load = 0;
    public float timeToSave = 180;
    public float timeNeedToLoad = 1;

    public static Saver Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<Saver>();
                if (_instance == null)
                {
                    GameObject go = new GameObject("AutoSaver");
                    _instance = go.AddComponent<Saver>();
                }
            }
            return _instance;
        }
    }


    /// <summary>
    /// Only animates the progress bar. Every 0.2–0.5 s it shows load / timeNeedToLoad and adds
    /// 0.2–0.6 to load, restarting itself until load reaches the target, then resets load. With a
    /// target of 1, fills of 0, 0.4 and 0.8 reach 1.2 and stop, so the bar never shows full.
    /// </summary>
    IEnumerator Save()
    {
        yield return new WaitForSeconds(Random.Range(0.2f, 0.5f));

        if (load < timeNeedToLoad)
        {
            fillArea.fillAmount = load / timeNeedToLoad;
            load += Random.Range(0.2f, 0.6f);
            StartCoroutine(Save());
        }
        else
        {
            load = 0;
        }
    }

    private void Update()
    {
        if (isSaving)
        {
            timer += Time.deltaTime;
            if (timer >= timeToSave)
            {
                timer = 0;
                StartCoroutine(Save());
                GameController.Instance.SaveAllItems();
                BuildSaver.Instance.SaveAllBuilds();
            }
        }
    }
}
