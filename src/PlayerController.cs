using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    //Mechanic sounds

    public AudioSource getHitSound;
    public bool isActive=false;//This will hold whether the player is dead or not
    public int money;//Amount of currency the player has
    //GUI Text
    public Text[] wtxt;
    //Cached for fast access
    private WeaponController wc;
    public PlayerData playerData;
    private bool inWater = false;


  public  float weight;

    public UnityStandardAssets.Characters.FirstPerson.FirstPersonController fps;

    public  bool inboat;
	void Start ()
	{
	    isActive = true;

        //Store our weapon controller (which is on the weapon manager for fast access
	    wc = GetComponent<WeaponController>();

	    //Load player's money and update the GUI
		money = (PlayerPrefs.HasKey("money")) ? (PlayerPrefs.GetInt("money")) : 300;
	    UpdateScore();
	}

    public void GetHit(float damage)
    {
        getHitSound.Play();
        playerData.ChangeHealth(-damage);
    }

    //Update the mission GUI when objectives have changed
	public void UpdMissionGUI ()
	{
	    
	}

    //Update the GUI text for score
	public void UpdateScore ()
	{
       
	}

    private IEnumerator UpdateWGUIALL()
    {
        yield return new WaitForSeconds(0.25f);
        for (int i = 0; i < 7; i++)
        {
            wtxt[i].text = wc.weapons[i].bulletsInMag + "/" + wc.weapons[i].bulletsMag * wc.weapons[i].bulletsMagSize;
        }
    }

    public void UpdateWGUI()
    {
        wtxt[wc.currentWeaponId].text = wc.weapons[wc.currentWeaponId].bulletsInMag  + "/" + wc.weapons[wc.currentWeaponId].bulletsMag *wc.weapons[wc.currentWeaponId].bulletsMagSize ;
    }


	void Update ()
	{
	    if (Time.frameCount%20 == 0)
	    {
            //Update the mission GUI
	        UpdateMissionGUI();
            WaterSlowUpd();
	    }
	}

    //Update the mission GUI when we update stats
    public void UpdateMissionGUI ()
    {

    }

    public void Death()
    {
        isActive = false;
        GameController.Instance.scoresToNewLife = 500 + 200 * (int)(GameController.Instance.scores / 200f);
        GameController.Instance.textToNewLife.text = GameController.Instance.scoresToNewLife.ToString();
        Debug.LogWarning("YOU DIE!");
        GameObject.Find("sndDie").GetComponent<AudioSource>().Play();
        Analytics.MonoSingleton<Analytics.Flurry>.Instance.EndLogEvent("timed-event");
        Lose();
    }

    //Hide UI
    public void HideGameGUI()
    {
        GameObject.Find("Game").SetActive(false);
    }

    public void Win()
    {
        isActive = false;
        Debug.LogWarning("YOU WIN!");
        
        //Toggle the endgame buttons
      
        GameController.Instance.ScreenWin.SetActive(true);
        GameController.Instance.HideJOY();
        Time.timeScale = 0;
    }

    public void Lose()
    {
        isActive = false;

        Debug.LogWarning("YOU LOSE!");
       
           GBNHZshow.Instance.ShowNow();

        //Toggle the endgame buttons
       
        GameController.Instance.ScreenLose.SetActive(true);
        GameController.Instance.HideJOY();
        Time.timeScale = 0;
    }

    public void StopAll()
    {
       
    }

    public void StartAll()
    {
      
    }

    public void WaterSlowUpd()
    {
    }
    public void OnTriggerEnter(Collider Coll)
    {
        if (Coll.gameObject.layer == LayerMask.NameToLayer("Water"))
        {
            inWater = true;
        }
    }
    public void OnTriggerExit(Collider Coll)
    {
        if (Coll.gameObject.layer == LayerMask.NameToLayer("Water"))
        {
            inWater = false;
        }
    }
}
