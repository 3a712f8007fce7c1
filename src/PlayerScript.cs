/*
 * Drives the player's click interactions and on-screen text. Each left click casts a ray from the
 * main camera with a reach of 1 unit and acts on the tag of the object it hits. Doors start
 * turning, and a door named with Key first needs a matching collected key name. The exit door
 * starts sliding and schedules winner. Paper, Flashlight, Battery and Key pickups are parented
 * under show, shrunk, spun by Update and removed 4 s later by DestroyNow. battery, keys and the
 * message fields are shared state read back by OnGUI, and touching an object named Slenderman
 * Model swaps the game camera for the game-over one.
 */
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class PlayerScript : MonoBehaviour {
	
	public Camera cameraGame;
	public Transform cameraGameOver;
	public Camera cameraWinner;
	public Transform chucky;
	public Transform lightGeneral;
	public Transform light1;
	Transform door;
	Transform doorExit = null;
	public Transform handFlashLight;
	/// <summary>
	/// Target yaw set by checkAngle; Update keeps turning the door until its y angle falls below
	/// this.
	/// </summary>
	public int angleOpen;
	public int angleClose;
	public int speedOpen = 1000;
	/// <summary>
	/// True while door is turning; Update clears it once the target is passed.
	/// </summary>
	public bool open;
	public Transform show;
	/// <summary>
	/// -1 means no flashlight, so OnGUI shows no readout and Battery pickups are refused. The
	/// flashlight sets 100, each battery adds 12 with no upper limit, and OnGUI shows at most 100.
	/// </summary>
	public int battery = -1;
	/// <summary>
	/// The pickup currently held under show; Update spins it and destroy removes it.
	/// </summary>
	public Transform collectObject = null;
	public bool showMessage = false;
	public object message = null;
	/// <summary>
	/// Names of collected Key objects; a door named with Key opens when its name contains any of
	/// them.
	/// </summary>
	public Array keys = new Array();
	public AudioClip audioLook;
	public AudioClip audioOpen;
	public void  Start (){
	}
	
	/// <summary>
	/// Called repeatedly once the flashlight is taken: first after 2 s, then every 5 s, draining 2
	/// points per call until the level is empty.
	/// </summary>
	public void  controlBattery (){
		if (this.battery > 0) {
			this.battery -= 2;
		}
		// Levels above 100, reached through batteries, leave the intensity as it was until
		// draining brings them back: 107 drains to 105, 103 and 101, and then 99 sets the light.
		// At -1 nothing is drained or set.
		if (this.battery > 100 || this.battery < 0) {
			
			return;
		}
		// The intensity follows the level as a float: 100 gives 8, 98 gives 7.84 and 12 gives 0.96.
		this.light1.GetComponent<Light>().intensity = this.battery * 8 / 100f;
	}
	
	/// <summary>
	/// Sets where Update's downward rotation of y stops. At y 0 the target is 185, so the angle
	/// wraps to 360 and the door turns about 175 degrees. At y 270 the target is 145, a turn of 125
	/// degrees. Angles strictly between 0 and 90 are logged as errors first.
	/// </summary>
	public void  checkAngle (){
		if (!(this.door.transform.localEulerAngles.y >= 90)) {
			if (!(this.door.transform.localEulerAngles.y <= 0)) {
				Debug.LogError("rotacion invalido");
			}
		}
		if (this.door.transform.localEulerAngles.y == 0) {
			
			this.angleOpen = 185;
		}
		 else {
			
			this.angleOpen = (int)(this.door.transform.localEulerAngles.y - 125);
		}
	}
	
	/// <summary>
	/// Scheduled 4 s after each pickup: removes the held object, then hides the show panel.
	/// </summary>
	public void  DestroyNow (){
		this.destroy();
		this.show.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Destroys the held object's children, detaches them and destroys the object itself.
	/// collectObject keeps its reference, but Unity's boolean test on a destroyed object is false,
	/// so Update and later calls skip it.
	/// </summary>
	public void  destroy (){
		if (this.collectObject) {
			foreach (Transform child in this.collectObject) {
				Object.Destroy(child.gameObject);
			}
			this.collectObject.DetachChildren();
			Object.DestroyObject(this.collectObject.gameObject);
		}
	}
	
	/// <summary>
	/// Runs 2 s after the exit door is clicked. Setting -1 hides the battery readout, stops
	/// controlBattery from changing the light and makes Battery pickups refused.
	/// </summary>
	public void  winner (){
		this.battery = -1;
	}
	
	public void  Update (){
		if (this.collectObject) {
			
			// Spins the held pickup at speedOpen degrees per second.
			this.collectObject.transform.Rotate(Vector3.down * Time.deltaTime * this.speedOpen);
		}
		if (this.open) {
			// Rotation decreases y. A y of 0 is let through so a closed door can start; after that
			// the angle wraps toward 360 and the door turns until it drops below angleOpen.
			if (this.door.transform.localEulerAngles.y == 0 || this.door.transform.localEulerAngles.y >= this.angleOpen) {
				
				this.door.transform.Rotate(Vector3.down * Time.deltaTime * this.speedOpen);
			}
			 else {
				this.open = false;
			}
		}
		if (this.doorExit) {
			// The exit door moves along its own forward axis one unit per second until its local y
			// reaches 4.2, then it is released.
			if (this.doorExit.transform.localPosition.y >= 4.2) {
				this.doorExit = null;
			}
			 else {
				this.doorExit.Translate(Vector3.forward * Time.deltaTime);
			}
		}
		if (Input.GetMouseButtonDown(0)) {
			Ray ray;
			// Camera.main is null when no enabled camera is tagged MainCamera; the exception is
			// swallowed and the click is ignored.
			try {
				ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			} catch (System.Exception) {
				return;
			}
			var hit = new RaycastHit();
			if (Physics.Raycast(ray, out hit, 1f)) {
				if (hit.collider.gameObject.tag == "DoorExit") {
					this.doorExit = hit.collider.gameObject.transform;
					// Retagging to DoorOpen makes later clicks, and the tag checks that follow in
					// this frame, skip this object.
					hit.collider.gameObject.tag = "DoorOpen";
					this.Invoke("winner", 2f);
				}
				if (hit.collider.gameObject.tag == "Door") {
					// A door whose name contains Key is locked. It opens only when its name
					// contains one of the stored key names, compared as substrings.
					if (hit.collider.gameObject.name.Contains("Key")) {
						foreach (string key in this.keys) {
							if (hit.collider.gameObject.name.Contains(key)) {
								
								if (this.audioOpen) {
									
									// Vector2.zero converts to the world origin, so the clip plays
									// there, not at the door.
									AudioSource.PlayClipAtPoint(this.audioOpen, Vector2.zero);
								}
								this.open = true;
								this.door = hit.collider.gameObject.transform;
								hit.collider.gameObject.tag = "DoorOpen";
								this.checkAngle();
								return;
							}
						}
						
						// No key matched, so the door keeps its Door tag and can be tried again
						// after a key is found.
						if (this.audioLook) {
							
							AudioSource.PlayClipAtPoint(this.audioLook, Vector2.zero);
						}
						this.setMessage("The door is closed");
						
						return;
					}
					
					if (this.audioOpen) {
						
						AudioSource.PlayClipAtPoint(this.audioOpen, Vector2.zero);
					}
					this.open = true;
					this.door = hit.collider.gameObject.transform;
					hit.collider.gameObject.tag = "DoorOpen";
					this.checkAngle();
				}
				// Each pickup cancels the pending DestroyNow, destroys the previously held item,
				// reparents the new one under show at the local origin, shrinks it and schedules
				// its removal 4 s later. The three axis writes multiply the whole scale by 0.2
				// here, by 0.3 for the flashlight, by 0.5 for a battery and by 0.4 for a key.
				if (hit.collider.gameObject.tag == "Paper") {
					this.CancelInvoke("DestroyNow");
					this.destroy();
					this.setMessage("Got a key");
					hit.collider.gameObject.transform.tag = "Untagged";
					this.show.gameObject.SetActive(true);
					hit.collider.gameObject.transform.SetParent(this.show);
					var scaleZ = hit.collider.gameObject.transform.localScale;
					scaleZ.z = hit.collider.gameObject.transform.localScale.z * 0.2f;
					hit.collider.gameObject.transform.localScale = scaleZ;
					var scaleX = hit.collider.gameObject.transform.localScale;
					scaleX.x = hit.collider.gameObject.transform.localScale.x * 0.2f;
					hit.collider.gameObject.transform.localScale = scaleX;
					var scaleY = hit.collider.gameObject.transform.localScale;
					scaleY.y = hit.collider.gameObject.transform.localScale.y * 0.2f;
					hit.collider.gameObject.transform.localScale = scaleY;
					hit.collider.gameObject.transform.localPosition = Vector3.zero;
					this.collectObject = hit.collider.gameObject.transform;
					this.Invoke("DestroyNow", 4f);
				}
				if ("Flashlight" == hit.collider.gameObject.tag) {
					this.CancelInvoke("DestroyNow");
					// The first drain comes 2 s after pickup, then one every 5 s. Starting from
					// 100 at 2 points per call, the level reaches 0 on the 50th call, at about 247
					// s.
					this.InvokeRepeating("controlBattery", 2, 5);
					this.setMessage("Got a flashlight");
					this.destroy();
					this.battery = 100;
					this.handFlashLight.gameObject.SetActive(true);
					this.light1.gameObject.SetActive(true);
					// The general light and chucky are destroyed outright, leaving light1 and the
					// hand flashlight active.
					Object.Destroy(this.lightGeneral.gameObject);
					Object.Destroy(this.chucky.gameObject);
					hit.collider.gameObject.transform.tag = "Untagged";
					this.show.gameObject.SetActive(true);
					hit.collider.gameObject.transform.SetParent(this.show);
					var scaleZ = hit.collider.gameObject.transform.localScale;
					scaleZ.z = hit.collider.gameObject.transform.localScale.z * 0.3f;
					hit.collider.gameObject.transform.localScale = scaleZ;
					var scaleX = hit.collider.gameObject.transform.localScale;
					scaleX.x = hit.collider.gameObject.transform.localScale.x * 0.3f;
					hit.collider.gameObject.transform.localScale = scaleX;
					var scaleY = hit.collider.gameObject.transform.localScale;
					scaleY.y = hit.collider.gameObject.transform.localScale.y * 0.3f;
					hit.collider.gameObject.transform.localScale = scaleY;
					hit.collider.gameObject.transform.localPosition = Vector3.zero;
					this.collectObject = hit.collider.gameObject.transform;
					this.Invoke("DestroyNow", 4f);
				}
				if (hit.collider.gameObject.tag == "Battery") {
					// Without a flashlight the battery keeps its Battery tag, so it can be
					// collected later.
					if (this.battery < 0) {
						this.setMessage("You do not have a flashlight");
						return;
					}
					// This can exceed 100: 95 becomes 107, which is shown as 100%.
					this.battery += 12;
					this.CancelInvoke("DestroyNow");
					this.setMessage("Got a battery");
					this.destroy();
					this.show.gameObject.SetActive(true);
					hit.collider.gameObject.transform.tag = "Untagged";
					hit.collider.gameObject.transform.SetParent(this.show);
					var scaleX = hit.collider.gameObject.transform.localScale;
					scaleX.x = hit.collider.gameObject.transform.localScale.x * 0.5f;
					hit.collider.gameObject.transform.localScale = scaleX;
					var scaleY = hit.collider.gameObject.transform.localScale;
					scaleY.y = hit.collider.gameObject.transform.localScale.y * 0.5f;
					hit.collider.gameObject.transform.localScale = scaleY;
					var scaleZ = hit.collider.gameObject.transform.localScale;
					scaleZ.z = hit.collider.gameObject.transform.localScale.z * 0.5f;
					hit.collider.gameObject.transform.localScale = scaleZ;
					hit.collider.gameObject.transform.localPosition = Vector3.zero;
					this.collectObject = hit.collider.gameObject.transform;
					this.Invoke("DestroyNow", 4f);
				}
				if (hit.collider.gameObject.tag == "Key") {
					// Only the name is stored; door checks match against it.
					this.keys.Push(hit.collider.gameObject.name);
					this.CancelInvoke("DestroyNow");
					this.destroy();
					this.show.gameObject.SetActive(true);
					hit.collider.gameObject.transform.tag = "Untagged";
					hit.collider.gameObject.transform.SetParent(this.show);
					var scaleX = hit.collider.gameObject.transform.localScale;
					scaleX.x = hit.collider.gameObject.transform.localScale.x * 0.4f;
					hit.collider.gameObject.transform.localScale = scaleX;
					var scaleY = hit.collider.gameObject.transform.localScale;
					scaleY.y = hit.collider.gameObject.transform.localScale.y * 0.4f;
					hit.collider.gameObject.transform.localScale = scaleY;
					var scaleZ = hit.collider.gameObject.transform.localScale;
					scaleZ.z = hit.collider.gameObject.transform.localScale.z * 0.4f;
					hit.collider.gameObject.transform.localScale = scaleZ;
					hit.collider.gameObject.transform.localPosition = Vector3.zero;
					this.collectObject = hit.collider.gameObject.transform;
					this.Invoke("DestroyNow", 4f);
				}
			}
		}
	}
	
	public void  setMessage (object m){
		this.message = m;
		this.showMessage = true;
		// An older pending hide is cancelled first, so each message stays 4 s.
		this.CancelInvoke("HideMessage");
		this.Invoke("HideMessage", 4);
	}
	
	public void  HideMessage (){
		this.showMessage = false;
	}
	
	public void  OnGUI (){
		// Caps the shown value at 100 while battery may be higher after pickups.
		int shownBattery = this.battery <= 100 ? this.battery : 100;
		// A message replaces the battery readout for its 4 s.
		if (this.showMessage) {
			GUI.Box(new Rect((Screen.width * 0.5f) - 60, 25, 180, 25), RuntimeServices.op_Addition( string.Empty,  this.message));
		}
		 else {
			if (this.battery >= 0) {
				GUI.Box(new Rect((Screen.width * 0.5f) - 60, 25, 120, 25), RuntimeServices.op_Addition(RuntimeServices.op_Addition( "Battery ",  shownBattery ),  "%"));
			}
		}
	}
	
	/// <summary>
	/// Every collision name is logged. Only an exact match on the name switches to the game-over
	/// camera.
	/// </summary>
	public void  OnCollisionEnter ( Collision col  ){
		Debug.LogError(col.gameObject.name);
		if (col.gameObject.name == "Slenderman Model") {
			
			this.cameraGame.gameObject.SetActive(false);
			this.cameraGameOver.gameObject.SetActive(true);
		}
	}
	public void Main (){
	}
}
