/*
 * Arrow that rides on a parent object until fired, then flies under physics and sticks into what
 * it hits. Shoot aims the parent at the nearest non-player surface on the camera's center ray,
 * detaches from the parent and destroys it, and enables the collider, constant force and
 * rigidbody. A collision damages animals through BotController, parents the arrow to the hit
 * object and freezes it; Update then counts destroyTimer down and removes the arrow.
 */
using UnityEngine;
using System.Linq;

public class Arrow : MonoBehaviour {

	public int damage = 20;
	public Collider coll;
	public Rigidbody rbody;
	public ConstantForce force;
	public GameObject parentObject;
	public float destroyTimer = 10f;
	public bool hasHit;
	public Vector3 targetPosition;
    /// <summary>
    /// Collisions are ignored until this drops below zero, 0.3 seconds after Awake.
    /// </summary>
    private float hitDelay = 0.3f;

    private void Awake(){
		coll = GetComponent<Collider>();
		rbody = GetComponent<Rigidbody>();
		force = GetComponent<ConstantForce>();
		parentObject = transform.parent.gameObject;
    }

    private void Update(){
        hitDelay -= Time.deltaTime;
        if (hasHit){
			destroyTimer -= Time.deltaTime;
			if (destroyTimer <= 0)
				Destroy(gameObject);
		}
	}
	
	public void Shoot()
    {
		Transform cameraTransform = Camera.main.transform;
        RaycastHit[] hits = Physics.RaycastAll(cameraTransform.position, cameraTransform.forward, 500f);
        // Hits are sorted by distance and any hit whose rigidbody is tagged Player is skipped.
        // With no match, the default hit has a null collider and the arrow keeps its current aim.
        RaycastHit hit = hits.OrderBy(h => h.distance).FirstOrDefault(h => h.rigidbody == null || !h.rigidbody.CompareTag("Player"));
        if (hit.collider != null)
        {
            transform.parent.LookAt(hit.point);
            Debug.DrawLine(cameraTransform.position, hit.point, Color.red, 2f);
        }
        transform.parent = null;
		Destroy(parentObject);
        coll.enabled = true;
		force.enabled = true;
		rbody.isKinematic = false;
		rbody.interpolation = RigidbodyInterpolation.Interpolate;
	}
	
	public void OnCollisionEnter(Collision other)
    {
        if (hitDelay < 0)
        {
            if (other.gameObject.tag == "Animal")
            {
                BotController bot = other.gameObject.GetComponent<BotController>();
                if (bot != null)
                {
                    // Integer Random.Range excludes the upper bound, so damage 20 deals 10 to 19.
                    int dmg = Random.Range(damage/2, damage);
                    bot.GetHit(dmg);
                    if (bot.gameObject != null)
                        transform.parent = bot.gameObject.transform;
                    else
                        transform.parent = other.transform;
                }
            } else {
                transform.parent = other.transform;
            }
        hasHit = true;
        coll.enabled = false;
        force.enabled = false;
        rbody.velocity = Vector3.zero;
        rbody.isKinematic = true;
        }
    }
}
