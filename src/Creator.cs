/*
 * Drives a build-placement preview that the player aims, rotates with a slider and then confirms
 * or cancels. UpdateObj2 starts a placement: it copies the mesh, scale and offsets from the chosen
 * object's ReferenceOnMeshFilter, adds a trigger BoxCollider and sets the first buildable state.
 * Each frame, Update shows or hides the build buttons, canBuild tints the preview and gates the
 * confirm button, and UpdateObj snaps the preview to a grid around target. The trigger callbacks
 * change canbuild and FloorBuild for floor slots and for boats on water. CreateObj, CancelCreate
 * and DeleteNonBuildOnject each end a placement by clearing the offsets and mesh, destroying the
 * collider and hiding the UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class Creator : MonoBehaviour
{
	/// <summary>
	/// Copied from GameController in Awake; UpdateObj multiplies it by k to get the snapping step.
	/// </summary>
	float fbGridSize = 0;
	public ItemType objtype;
	public GameObject obj;
	public Transform plrtr;
	public Transform target;
	public Material On;
	public Material Of;
	GameController gc;
	float gridStep = 0;
	float tkr = 0;

	MeshFilter meshFilter;
	MeshRenderer meshRenderer;
	Slider slider;

	public Vector3 offsetPosition;
	public Vector3 offsetRotation;
	public Vector3 offsetScale;
	public ItemType type;

	bool canbuild;
	Vector3 closerObj;
	/// <summary>
	/// FloorBuild is true while the preview overlaps a CreatorMeshPlace outside Normal mode; obj is
	/// then already posed at that slot.
	/// </summary>
	public bool findparent;
	public buildMode buildMode;
	public bool FloorBuild;
	public bool buildNow = false;
	void Awake () 
	{
		// A zero scale hides the preview and the buttons until a placement begins.
		transform.localScale = new Vector3 (0, 0, 0);
		gc = GameObject.Find ("GameController").GetComponent<GameController>();
		gc.btnCreator.transform.localScale=new Vector3(0,0,0);
		gc.Slider.transform.localScale=new Vector3(0,0,0);
		fbGridSize = gc.fbGridSize;

		gridStep = fbGridSize*2;
		tkr = 45;
		meshFilter = GetComponent<MeshFilter>();
		meshRenderer=GetComponent<MeshRenderer>();
		slider = GameController.Instance.Slider.GetComponent<Slider>();
		objtype = ItemType.Fists;
	}
	int tmpk;
    /// <summary>
    /// Rounds each axis of target to the nearest multiple of gridStep, then rests the preview on
    /// whatever lies below it.
    /// </summary>
    void UpdateObj(ItemType it, Transform tr, int k=2)
    {
		gridStep = fbGridSize * k;
		tr.eulerAngles=new Vector3(offsetRotation.x,slider.value*45+offsetRotation.y,offsetRotation.z);
        // With fbGridSize 0.5 and k 2, gridStep is 1, so a target x of 3.4 snaps to 3 and 3.6
        // snaps to 4.
        tr.position=new Vector3(Mathf.Round(target.position.x / gridStep) * gridStep,Mathf.Round(target.position.y / gridStep) * gridStep, (Mathf.Round(target.position.z / gridStep) * gridStep));
		if (buildMode != buildMode.OnlyFloorCraft)
		{
            RaycastHit hit;
            if (Physics.Raycast(tr.position, Vector3.down, out hit))
            {
				float floorOffset = 0;
				if (it == ItemType.BFloor)
				{
					floorOffset = 2;
				}
				// Lifts the preview by its half-height so its bottom meets the hit point; BFloor
				// is sunk a further 2 units.
				tr.localPosition = new Vector3(tr.localPosition.x, hit.point.y + meshRenderer.bounds.extents.y-floorOffset, tr.localPosition.z);
            }
			tr.position += offsetPosition;
		}
		
		// Set on every call, so a reset's false is seen by canBuild for at most one frame.
		buildNow = true;
    }
	/// <summary>
	/// A slot ends up enabled only if one of its meshes, with " Instance" appended to its name,
	/// matches the preview mesh name; otherwise its renderer and collider are left off.
	/// </summary>
	public void FindAllFloor()
	{
		CreatorMeshPlace[] places = (CreatorMeshPlace[])GameObject.FindObjectsOfType(typeof(CreatorMeshPlace));
		for (int k=0;k<places.Length;k++)
		{
			for (int i=0;i<places[k].meshes.Length;i++)
			{
				if (places[k].meshes[i].name+" Instance"==meshFilter.mesh.name){
					places[k].GetComponent<MeshRenderer>().enabled=true;
					places[k].GetComponent<BoxCollider>().enabled=true;
					break;
				}
				else{
				places[k].GetComponent<BoxCollider>().enabled=false;
				places[k].GetComponent<MeshRenderer>().enabled=false;
				}
			}
		}
	}
	/// <summary>
	/// The confirm button appears only when buildNow and canbuild are both true; it overrides the
	/// scale Update set just before.
	/// </summary>
	public void canBuild()
	{
		if (buildNow == true) {
			if (canbuild == true) {
					meshRenderer.material = On;
					gc.btnCreator.transform.localScale = new Vector3 (1, 1, 1);
			} else {
					meshRenderer.material = Of;
					gc.btnCreator.transform.localScale = new Vector3 (0, 0, 0);
			}
		} else {
			gc.btnCreator.transform.localScale=new Vector3(0,0,0);
		}
	}

	/// <summary>
	/// The parameter obj shadows the field, so every read here comes from the passed object.
	/// </summary>
	public void UpdateObj2(GameObject obj, buildMode bMode)
	{
		GetComponent<MeshRenderer> ().enabled = true;
		buildMode = bMode;
		meshFilter.mesh = obj.GetComponent<ReferenceOnMeshFilter> ().Mesh.sharedMesh;
		transform.localScale = obj.transform.localScale;
		gameObject.AddComponent<BoxCollider> ().isTrigger = true;
		transform.rotation = obj.transform.rotation;
		offsetPosition = obj.GetComponent<ReferenceOnMeshFilter> ().offsetPosition;
		offsetRotation = obj.GetComponent<ReferenceOnMeshFilter> ().offsetRotation;
		offsetScale = obj.GetComponent<ReferenceOnMeshFilter> ().offsetScale;
		FindAllFloor ();
		if (obj.GetComponentInChildren<SetOff>()) {
			obj.GetComponentInChildren<SetOff>().setObject.SetActive (false);
		}
		// Floor-only mode starts unbuildable until a slot trigger; a Boat starts unbuildable until
		// water is touched.
		if (buildMode == buildMode.OnlyFloorCraft) {
			canbuild = false;
		} else {
			canbuild = true;
			if (type == ItemType.Boat) {
				canbuild = false;
			}
		}
	}
    // Update is called once per frame
    void Update()
    {
		if (objtype == ItemType.Fists) {
			FloorBuild = false;
			gc.btnCreator.transform.localScale = new Vector3 (0, 0, 0);
			gc.btnCreatorCancel.transform.localScale = new Vector3 (0, 0, 0);
		} else {
			gc.btnCreator.transform.localScale = new Vector3 (1, 1, 1);
			gc.btnCreatorCancel.transform.localScale = new Vector3 (1, 1, 1);
		}
		canBuild ();
		UpdateObj(objtype, transform,2);
    }

	void OnTriggerEnter(Collider other)
	{
		// Entering a slot moves obj onto the slot's pose and hides the preview, so the slot itself
		// shows where the build goes.
		if (buildMode != buildMode.Normal) {
			if (other.gameObject.GetComponent<CreatorMeshPlace> ()) {
				canbuild = true;
				FloorBuild = true;
				obj.transform.position = other.gameObject.transform.position;
				obj.transform.rotation = other.gameObject.transform.rotation;
				GetComponent<MeshRenderer> ().enabled = false;
			}
		}
		// A boat becomes buildable on water and unbuildable on any other layer except Player.
		if (objtype == ItemType.Boat) {
			Debug.Log (other.name);
			if (other.gameObject.layer == LayerMask.NameToLayer ("Water")) {
				canbuild = true;
			}
			else if (other.gameObject.layer != LayerMask.NameToLayer ("Player")) {
				canbuild = false;
			}
		}
	}
	void OnTriggerExit(Collider other)
	{
		if (objtype == ItemType.Boat) {
			if (other.gameObject.layer == LayerMask.NameToLayer ("Water")) {
				canbuild = false;
			}
		}
		if (buildMode != buildMode.Normal) {
			if (other.gameObject.GetComponent<CreatorMeshPlace> ()) {
				// Leaving a slot parks obj at the origin and shows the preview again.
				obj.transform.position = new Vector3 (0, 0, 0);
				canbuild = false;
				FloorBuild = false;
				GetComponent<MeshRenderer> ().enabled = true;
			}
		}
	}
	public void CreateObj()
	{
		buildNow=false;
		if (obj.GetComponentInChildren<SetOff>()) {
			obj.GetComponentInChildren<SetOff> ().setObject.SetActive (true);
		}
		// When FloorBuild is set, obj already holds the slot's pose, so it is not copied from the
		// preview.
		if (buildMode != buildMode.OnlyFloorCraft) {
			if (FloorBuild == false) {
				obj.transform.rotation = transform.rotation;
				// Subtracting offsetPosition undoes the offset UpdateObj added to the preview.
				obj.transform.position = transform.position - offsetPosition;

				obj.transform.localScale = transform.localScale;
				if (objtype == ItemType.Boat) {
					obj.transform.Rotate (-offsetRotation);
				}
			}
		}
		transform.localScale = new Vector3 (0, 0, 0);
		// The item is consumed and the build is recorded with obj's final transform before the
		// state is reset.
		GameController.Instance.ConsumeItem (objtype);
		GameController.Instance.buildsaver.AddBuild (objtype, obj.transform);
		gc.btnCreator.transform.localScale=new Vector3(0,0,0);
		gc.btnCreatorCancel.transform.localScale=new Vector3(0,0,0);
		gc.Slider.transform.localScale=new Vector3(0,0,0);
		offsetPosition = new Vector3 (0, 0, 0);
		offsetRotation = new Vector3 (0, 0, 0);
		offsetScale = new Vector3 (0, 0, 0);
		objtype = ItemType.Fists;
		meshFilter.mesh = null;
		FindAllFloor ();
		canbuild = false;
		Destroy(gameObject.GetComponent<BoxCollider> ());
		Debug.Log ("BLD!");
	}
	public void CancelCreate()
	{
		buildNow = false;
		transform.localScale=new Vector3(0,0,0);
		gc.btnCreator.transform.localScale=new Vector3(0,0,0);
		gc.btnCreatorCancel.transform.localScale=new Vector3(0,0,0);
		gc.Slider.transform.localScale=new Vector3(0,0,0);
		offsetPosition = new Vector3 (0, 0, 0);
		offsetRotation = new Vector3 (0, 0, 0);
		offsetScale = new Vector3 (0, 0, 0);
		Destroy (obj);

		objtype = ItemType.Fists;
		meshFilter.mesh = null;
		FindAllFloor ();
		canbuild = false;
		Destroy(gameObject.GetComponent<BoxCollider> ());
	}
	public void DeleteNonBuildOnject()
	{
		// Outside floor-only mode, and when no slot is in use, obj is kept and only the state is
		// reset.
		if (buildMode != buildMode.OnlyFloorCraft && FloorBuild == false) {
			objtype = ItemType.Fists;
		}
        else
        {
			// Это действие убирает объект
			if (gc.btnCreator.transform.localScale.x > 0.01f) {
				Destroy (obj);
			}
			objtype = ItemType.Fists;
		}
		
		buildNow = false;
		transform.localScale=new Vector3(0,0,0);
		gc.btnCreator.transform.localScale=new Vector3(0,0,0);
		gc.btnCreatorCancel.transform.localScale=new Vector3(0,0,0);
		gc.Slider.transform.localScale=new Vector3(0,0,0);
		offsetPosition = new Vector3 (0, 0, 0);
		offsetRotation = new Vector3 (0, 0, 0);
		offsetScale = new Vector3 (0, 0, 0);
		meshFilter.mesh = null;
		FindAllFloor ();
		canbuild = false;
		Destroy(gameObject.GetComponent<BoxCollider> ());
	}
}
