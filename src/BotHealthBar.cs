/*
 * Scales a world-space health bar to the owning bot's HealthCurrent/HealthMax and matches the
 * camera's rotation, but only while its renderer is visible. Start fills missing references from
 * the parent bot, the main camera and a child renderer.
 */
using UnityEngine;

public class BotHealthBar : MonoBehaviour {

	public BotController bot;
	public Transform cameraTransform;
	public Renderer barRenderer;

	public Transform barIndicatorTransform;
	public Transform barBackTransform;

	public float percent;

	void Start(){
		if (bot == null)
			bot = GetComponentInParent<BotController>();
		
		if (cameraTransform == null)
			cameraTransform = Camera.main.transform;
		
		if (barRenderer == null)
			barRenderer = GetComponentInChildren<Renderer>();
	}
	
	void Update(){
		if (barRenderer.isVisible){
			percent = (float)bot.HealthCurrent / (float)bot.HealthMax;
			
			barIndicatorTransform.localScale = new Vector3(percent, barIndicatorTransform.localScale.y, barIndicatorTransform.localScale.z);
			// The back piece fills the remainder, e.g. 30% health gives scales 0.3 and 0.7.
			barBackTransform.localScale = new Vector3(1.0f - percent, barIndicatorTransform.localScale.y, barIndicatorTransform.localScale.z);
			
			transform.rotation = cameraTransform.rotation;
		}
	}
	
}
