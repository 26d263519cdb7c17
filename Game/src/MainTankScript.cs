/*
 * Drives the player's main tank. While the tank is active, each frame updates pathing, turns
 * turret and cannon toward FireAim, fires once aim is close enough, and steers the rigidbody hull
 * toward the next waypoint. ServeMouseTouch turns a screen point into orders. An enemy under the
 * ray becomes FireAim; otherwise a terrain hit places the green marker as MoveAim. Move and Rotate
 * set ImMoving during Update, and DustDrawing reads it at the end of that same Update. LateUpdate
 * then clears it, so dust runs only on frames with motion. Speeds, turn rates, ammo capacity and
 * fire rate are scaled by StaticServiceClass skill effects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainTankScript : ArmedActiveObject {
	//=================my system specific==========================
	private float RotateSpeed = 90f*1.6f;

	private GameObject Body;
	private GameObject Turret;

	/// <summary>
	/// Turret yaw rate, also 144 deg/s at skill effect 1.
	/// </summary>
	private float TowerRotateSpeed = 90f * 1.6f;

	private GameObject Cannon;
	/// <summary>
	/// Cannon pitch rate in degrees per second. It is not scaled by any skill.
	/// </summary>
	float UpDownCannonRotateSpeed = 20f;

	/// <summary>
	/// Hull speed in units per second, 1.92 before the skill effect.
	/// </summary>
	float ForwardSpeed = 1.2f*1.6f;
	//==================================

	private GameObject moveAimMarker; //for moveAim on map
	private GameObject attackAimMarker; //for fireAim on an enemy
	public bool CanPointMoveTarget = true; 

	public Vector3 ZeroDirection;
	/// <summary>
	/// Flips after every shot to alternate the muzzle offset used in Shoot.
	/// </summary>
	private bool cannonNum;
	public int shotsLeft = 50;
	public int maxShots = 50;
	
	private float _timerToResetMoving; //dust drawing reset
	private float _timerToSeekNearestTargetToMove;
	private GameObject dustObj;
	public GameObject markerObj;
	
//-------------------------------------------------------------------------
	void Start () {
		// Parts are found by exact child name. If a name is missing, Find returns null and the
		// chained .gameObject throws.
		Body = transform.Find("Corpus_001").gameObject;
		Turret = Body.transform.Find("Tower_001").gameObject;
		Cannon = Turret.transform.Find("Cannon").gameObject;

		moveAimMarker = GameObject.Find("QuadAimGreen");
		attackAimMarker = GameObject.Find("QuadAimRed");
		// The dust emitter is the first environment prefab, parented to the tank so it follows the
		// hull.
		dustObj =  Instantiate(MainResContainer.instance.EnvPrefabs[0],transform.position,Quaternion.identity) as GameObject;
		dustObj.transform.parent = gameObject.transform;

		SeekerClass = GetComponent<Seeker>();
		
		BaseStart();
		Initialization();
	}
//-------------------------------------------------------------------------
	public override void Initialization(){
		MyWeapon =  GetComponent<Cannon>();
		firingPoint = Turret;
		// Capacity is three times the skill effect, truncated. For example, an effect of 16.5
		// gives 49.5, which becomes 49 shots. The magazine starts full.
		maxShots = (int)(StaticServiceClass.getSkillsEffect(SkillsID.MainTankCapacity) * 3);
		shotsLeft = maxShots;

		base.Initialization();
	}
//-------------------------------------------------------------------------
	void Update () {
		if (AmIActive())
		{
			// SeekNearsetTargetToMove may set MoveAim to null. In that case the tank falls back to
			// the last point the player picked.
			if(MoveAim == null && mainMoveAim != null)
			   MoveAim = mainMoveAim;

			UpdateGraphsAndRescanPath(); 
			BaseUpdate(false);  
			
			CheckMyRotation(); 
			// Shoot is attempted only on frames where the turret reports yaw within 5 degrees and
			// pitch within 2 degrees.
			if (ToFireAimTurretFollowing()) Shoot();		
			
			CurrentMoveAimPosition = SearchNextWaypoint();     
			MoveToPosition(CurrentMoveAimPosition);

			//==============sounds testing==========
			for(int i=0; i<7; i++)
				if(Input.GetKeyDown(i.ToString())){
					// Keys "0" to "6" each play the sound with the same index, so sounds needs at
					// least seven entries.
					AudioManager.Play(MainResContainer.instance.sounds[i], transform);					
				}//===========================
		
			
		}	
		// Runs outside the active check, so dust still fades out after the tank stops being
		// active.
		DustDrawing(); ///after all
	}
//---------------------------------------------------------------------------
	void OnGUI () {
	}
//-------------------------------------------------------------- mouse and touch control
	private Vector3 mouse_touch_saved_pos=Vector3.zero;

	private void TouchServe(){
		// A tap counts only if the finger lifts within 4 pixels of where it touched down, so drags
		// are ignored.
		if (Input.GetTouch(0).phase == TouchPhase.Began)
		{
			mouse_touch_saved_pos = Input.GetTouch(0).position;
		}

		if (Input.GetTouch(0).phase == TouchPhase.Ended)
		{
			Vector3 touchEnded = Input.GetTouch(0).position;
			if ((touchEnded - mouse_touch_saved_pos).magnitude < 4f) 
				ServeMouseTouch(Input.GetTouch(0).position);
		}
	}

	/// <summary>
	/// The press position is saved only inside the interface area. On release, the mouse must have
	/// moved less than Screen.width/50 (19.2 px on a 960 px wide screen) and still be inside the
	/// area to count as a click.
	/// </summary>
	public void MouseServe(){		 
		//mouse			
		if (Input.GetMouseButtonDown(0))				
			if (MainInterfaceScript.instance.isMouseWhithinArea())		
				mouse_touch_saved_pos = Input.mousePosition;
						
		if (Input.GetMouseButtonUp(0)) 
			if ((Input.mousePosition - mouse_touch_saved_pos).magnitude < Screen.width / 50f)
				if (MainInterfaceScript.instance.isMouseWhithinArea())
		  			ServeMouseTouch(Input.mousePosition);	
	}
	
	private void ServeMouseTouch(Vector2 _pos){		
			Ray ray = MainInterfaceScript.instance.MainCam.ScreenPointToRay(_pos); 
			// Collects every collider within 100 units along the camera ray, not just the first.
			RaycastHit[] hits = Physics.RaycastAll(ray, 100f); 
			 
			bool isEnemyFind = false;
			if (hits.Length>0)
			{
				// RaycastAll does not sort hits by distance, so the enemy chosen is the first one
				// in array order, not necessarily the nearest.
				foreach (RaycastHit hit in hits)
				{
					if (StaticClassWithVariables.AllActiveObjects.ContainsKey(hit.collider.gameObject))
						if (MySide != StaticClassWithVariables.AllActiveObjects[hit.collider.gameObject].MySide)
						{
							attackAimMarker.transform.position = hit.collider.gameObject.transform.position;
							attackAimMarker.renderer.enabled=true ;
							attackAimMarker.GetComponent<AtkAimMarkerScript>().ActivateFlag=true ; 
							attackAimMarker.GetComponent<AtkAimMarkerScript>().followingTransform=hit.collider.transform ;

							isEnemyFind = true;
					
							FireAim =  hit.collider.transform;
							Debug.Log(FireAim.gameObject.name);
							break;
						}
				}

				// The terrain pass runs only when no enemy was picked, so a click on an enemy
				// never also moves the tank.
				foreach (RaycastHit hit in hits)
				{
					if (hit.collider.gameObject.name == "MainTerrain")						
						if (!isEnemyFind && CanPointMoveTarget)
						{
							moveAimMarker.renderer.enabled=true ;
							moveAimMarker.transform.position= hit.point;
							moveAimMarker.GetComponent<MoveAimMarkerScript>().ActivateFlag=true ;
			
							// Sets both MoveAim and mainMoveAim, so this point is what Update
							// falls back to later.
							MoveAim =  mainMoveAim = moveAimMarker.transform;
							_PathFindDeltatime=5000f;
						}
				}
			}					
	}
//---------------------------------------------------------------------------
	void LateUpdate(){
		ImMoving = false;
	}
//---------------------------------------------------------------------------
	void DustDrawing() {
		if (ImMoving){
			dustObj.particleSystem.enableEmission = true;
			_timerToResetMoving = 0;
		}
		else{
			_timerToResetMoving += Time.deltaTime;
			// Emission stops after half a second without motion, which avoids flicker on frames
			// where the hull pauses briefly.
			if (_timerToResetMoving > .5f){
				dustObj.particleSystem.enableEmission = false;
				_timerToResetMoving = 0;
			}
		}
	}
//---------------------------------------------------------------------------
	protected override void Move(int _direction){
		// The hull advances along its local X axis. That is why the aiming code adds a -90 degree
		// yaw offset.
		Vector3 Heading = transform.right * (Time.deltaTime * ForwardSpeed); 
		base.Move(0);  //base.cuz we need getting void Move(0)
		
		// A negative direction reverses the heading; the speed also scales by the maneuverability
		// skill.
		Heading *= _direction;
		Heading *= StaticServiceClass.getSkillsEffect(SkillsID.MainTankVelocityAndManeuverability);
		rigidbody.MovePosition(rigidbody.position + Heading);	
		ImMoving = true;

	}
	
	void Rotate(int _direction){
		Quaternion Angle;
		// Any value other than 1 turns the hull the other way.
		if (_direction == 1){ 
			Angle = Quaternion.Euler(0, RotateSpeed * Time.deltaTime * StaticServiceClass.getSkillsEffect(SkillsID.MainTankVelocityAndManeuverability), 0);
		}
		else{
			Angle = Quaternion.Euler(0, -1 * RotateSpeed * Time.deltaTime * StaticServiceClass.getSkillsEffect(SkillsID.MainTankVelocityAndManeuverability), 0);
		}
		rigidbody.MoveRotation(rigidbody.rotation*Angle);
		ImMoving = true;
	}

	void Rotate(float _angle){
		Quaternion Angle;
		// Clamps the requested yaw to one frame's maximum step. At 60 fps with effect 1 the step
		// is 2.4 degrees, so a 30 degree request turns 2.4 degrees and a 1 degree request turns
		// exactly 1.
		float tmp = Mathf.Abs(_angle) > RotateSpeed * Time.deltaTime * StaticServiceClass.getSkillsEffect(SkillsID.MainTankVelocityAndManeuverability) ? (Mathf.Sign(_angle) * RotateSpeed * Time.deltaTime * StaticServiceClass.getSkillsEffect(SkillsID.MainTankVelocityAndManeuverability)) : _angle;
		Angle = Quaternion.Euler(0, tmp, 0);
		rigidbody.MoveRotation(rigidbody.rotation*Angle);			
		ImMoving = true;
	}	

	public void TurretRotate(int _direction){			
		Turret.transform.Rotate(Vector3.up * Time.deltaTime * _direction * TowerRotateSpeed * StaticServiceClass.getSkillsEffect(SkillsID.MainTankVelocityAndManeuverability), Space.Self);		
		rigidbody.AddRelativeTorque(Vector3.up*0.00001f);	
	}

	public void TurretRotate(float angle){		
		// Same clamp as the hull: the turret turns either the whole angle or the per-frame
		// maximum, keeping the sign.
		float tmp = Mathf.Abs(angle) > Time.deltaTime * TowerRotateSpeed * StaticServiceClass.getSkillsEffect(SkillsID.MainTankVelocityAndManeuverability) ? Mathf.Sign(angle) * Time.deltaTime * TowerRotateSpeed * StaticServiceClass.getSkillsEffect(SkillsID.MainTankVelocityAndManeuverability) :  angle;	
		Turret.transform.Rotate(Vector3.up * tmp);		
		rigidbody.AddRelativeTorque(Vector3.up*0.00001f);	
	}

	public void TurretUpDown(int _direction){				
		// Pitch is a rotation about the cannon's local Z axis.
		Quaternion relRot = Quaternion.AngleAxis(Time.deltaTime * _direction * UpDownCannonRotateSpeed, Vector3.forward);
		relRot*=Cannon.transform.localRotation;
		float angle = relRot.eulerAngles.z;
		angle = angle > 180.0f ? angle-360: angle; //Вроде как при Quaternuon при повороте на 360 происхожит неясная фигня-лучше её корректировать
		
 		// The step is applied only if the result stays strictly between -10 and 30 degrees.
 		// Otherwise the cannon holds still rather than crossing a limit.
 		if (angle>-10.0f && angle < 30.0f){
			Cannon.transform.localRotation= relRot;		}
	}

	public void TurretUpDown(float angle){		
		// Beyond ±2 degrees the cannon steps at the fixed rate. Within that band the exact angle
		// is applied at once, still limited to the -10..30 range.
		if (angle > 2.0f)
			TurretUpDown(1);
		else 
			if (angle < -2.0f)
				TurretUpDown(-1);			
				else
				{
					Quaternion relRot = Quaternion.AngleAxis(angle, Vector3.forward);
					relRot*=Cannon.transform.localRotation;
					float tangle = relRot.eulerAngles.z;
					tangle = tangle > 180.0f ? tangle-360: tangle; //Вроде как при Quaternuon при повороте на 360 происхожит неясная фигня-лучше её корректировать
					
			 		if (tangle>-10.0f && tangle < 30.0f){
						Cannon.transform.localRotation= relRot;		}
				}
	}

//---------------------------------------------------------------------------
	public bool ToFireAimTurretFollowing(){
		// With no target, turret yaw and cannon pitch beyond ±5 degrees are driven back toward
		// zero. The method returns false, so nothing is fired.
		if (FireAim == null){
			//return to idle state turret

			float Angle;
			Quaternion Vrot;
			Vrot = this.Turret.transform.localRotation;
			Angle = Vrot.eulerAngles.y;
			Angle = Angle > 180.0f ? Angle - 360 : Angle;
			if (Angle > 5.0f) TurretRotate(-1f*Angle);
			if (Angle < -5.0f) TurretRotate(-1f*Angle);

			float AngleUpDown;
			AngleUpDown = Cannon.transform.localRotation.eulerAngles.z;
			AngleUpDown = AngleUpDown > 180.0f ? AngleUpDown - 360 : AngleUpDown;
			if (AngleUpDown > 5.0f) TurretUpDown(-1);
			if (AngleUpDown < -5.0f) TurretUpDown(1);
			
			return false;
		}

		// Computes the target's yaw relative to the current turret rotation, corrected by -90
		// degrees for the X-forward model. It is then normalised to -180..180.
		Vector3 tmp = FireAim.position - transform.position;
		Quaternion Turrot = 
			Quaternion.LookRotation(tmp) *
			Quaternion.Inverse(Turret.transform.rotation) *
			Quaternion.Euler(0, -90, 0)
			;
		float TAngle = Turrot.eulerAngles.y > 180.0f
			? Turrot.eulerAngles.y - 360
			: Turrot.eulerAngles.y;
		
		// Near ±180 degrees the sign of TAngle is unstable, so the turret turns in a fixed
		// direction instead.
		if (Mathf.Abs(TAngle)>175f)
			TurretRotate(1);
		else
			TurretRotate(TAngle);
		
		// Converts the target into cannon-local space. The asin of height over distance is the
		// elevation; for example, y=1 at distance 2 gives 30 degrees.
		Vector3 numtmp = Cannon.transform.InverseTransformPoint(FireAim.transform.position);
		float TUpDownAngle= Mathf.Rad2Deg*Mathf.Asin(numtmp.y/(numtmp.magnitude));
		TurretUpDown(TUpDownAngle);

		if ((Mathf.Abs(TAngle) < 5f)&&(Mathf.Abs(TUpDownAngle) < 2f)){ 
			return true;}
		else
			return false;
	}
//----------------------------------------------------------------------- 
	private void Shoot(){
		GameObject objToHit;
		// CanShoot runs before the ammo check, so the obstacle scan timer is reset even when the
		// magazine is empty.
		if (!CanShoot(out objToHit)) return;
		if (shotsLeft <= 0)	return;
		shotsLeft--;
		AudioManager.Play(onFireAC, transform);

		Vector3 cannon = Cannon.transform.forward;
		// Offsets the muzzle ±0.2 along Cannon.forward, alternating each shot, plus 0.85 along the
		// barrel direction.
		cannon *= cannonNum ? 0.2f : -0.2f;
		cannon += Cannon.transform.right * 0.85f;
		
		cannonNum = !cannonNum;
		
		Ray ray = new Ray(Turret.transform.position + new Vector3(0, 0.15f, 0)  + cannon , Cannon.transform.right);
		MyWeapon.Shoot(ray, objToHit, gameObject);
	}

	/// <summary>
	/// Fires only if four conditions hold. The reload timer, scaled by the shoot-rate skill, must
	/// reach RateOfFire. FireAim must be set. At least 0.25 s must have passed since the last
	/// obstacle scan, which also resets that timer. The nearest object on a ray twice RangeOfFire
	/// long must then be a registered enemy within RangeOfFire. Own parts and same-side objects
	/// that are a mobile type are skipped, while other same-side objects count as blockers. For
	/// example, a shoot-rate effect of 2 with RateOfFire 1 allows a shot once timerToReload reaches
	/// 0.5.
	/// </summary>
	public bool CanShoot(out GameObject returnedGameObjectToFire){
		// Objects 1000 or more units away are never chosen.
		float minmag = 1000; 
		GameObject goTohit = null;
		returnedGameObjectToFire = null;
		
		//======================0 all gameobject staying good
		if(MyWeapon.timerToReload*StaticServiceClass.getSkillsEffect(SkillsID.MainTankShootRate) < MyWeapon.RateOfFire) return false;
		if (FireAim == null) return false; 
		if (MyWeapon.timerToScanObst < .25f) return false;
		MyWeapon.timerToScanObst = 0;
		//======================
		Ray ray = new Ray(Turret.transform.position, FireAim.transform.position - Turret.transform.position);
		RaycastHit[] hits = Physics.RaycastAll(ray, MyWeapon.RangeOfFire*2);

		if (hits.Length>0){
			foreach (RaycastHit hit in hits){
				if ((hit.collider.transform.IsChildOf(transform))) continue;
				GameObject taget = hit.collider.transform.root.gameObject;
				if (StaticClassWithVariables.AllActiveObjects.ContainsKey(taget))
					if (StaticClassWithVariables.AllActiveObjects[taget].MySide == MySide)
						if (StaticServiceClass.isMobileType(taget)) //if OUR OBJC 
							continue;
				
				// Distance is measured to the hit object's root position, not the hit point.
				if ((Turret.transform.position - taget.transform.position).magnitude < minmag){
					minmag = (Turret.transform.position - taget.transform.position).magnitude;
					goTohit = taget;
				}
			}
		}
		else			
			return false;

		if (goTohit == null) return false;
				
		if ((StaticClassWithVariables.AllActiveObjects.ContainsKey(goTohit))
		    	&& (MyWeapon.RangeOfFire>minmag )){
			// The out value is set before the side check, so a registered same-side blocker is
			// reported while the method returns false.
			returnedGameObjectToFire = goTohit;
			if (StaticClassWithVariables.AllActiveObjects[goTohit].MySide != MySide )
				return true;
		}
		return false;
	}
	//===================
	public bool CanShootOld(out GameObject returnedGameObjectToFire){
		float minmag = 1000; 
		GameObject goTohit = null;
		returnedGameObjectToFire = null;
		
		//======================0 all gameobject staying good
		if(MyWeapon.timerToReload < MyWeapon.RateOfFire) return false;
		if (FireAim == null) return false;
		if (MyWeapon.timerToScanObst < .25f) return false;
		MyWeapon.timerToScanObst = 0;
		//======================
		Ray ray = new Ray(Turret.transform.position, FireAim.transform.position - Turret.transform.position);
		RaycastHit[] hits = Physics.RaycastAll(ray, MyWeapon.RangeOfFire*2);

		if (hits.Length>0){
			foreach (RaycastHit hit in hits){
				if ((hit.collider.transform.IsChildOf(transform))) continue;
				GameObject taget = hit.collider.transform.root.gameObject;
				if (StaticClassWithVariables.AllActiveObjects.ContainsKey(taget))
					if (StaticClassWithVariables.AllActiveObjects[taget].MySide == MySide)
						continue;
				
				if ((Turret.transform.position - taget.transform.position).magnitude < minmag){
					minmag = (Turret.transform.position - taget.transform.position).magnitude;
					goTohit = taget;
				}
			}
		}
		else
			return false;

		if (goTohit == null) return false;
		
		if ((StaticClassWithVariables.AllActiveObjects.ContainsKey(goTohit))
		    	&& (MyWeapon.RangeOfFire>minmag )){
			returnedGameObjectToFire = goTohit;
			return true;
		}
		return false;
	}

	public void MoveToPosition(Vector3 _TargetPosition){
		float AngleToRotate=0;

		float length = new Vector2(_TargetPosition.x-transform.position.x		,_TargetPosition.z-transform.position.z).magnitude;
		// Stops once the horizontal (XZ) distance to the target is below closeDistanceToTarget.
		if (length < closeDistanceToTarget)
			return;

		Vector3 vect1 = (_TargetPosition - transform.position)	;

		if (vect1.magnitude > 0f)
		{	
			AngleToRotate = (Quaternion.LookRotation(vect1) * Quaternion.Inverse(transform.rotation) * Quaternion.Euler(0, -90, 0)).eulerAngles.y;
			AngleToRotate = AngleToRotate > 180.0f ? AngleToRotate - 360 : AngleToRotate; //Проверка на доворот по часовой стрелке или против 
			Rotate(AngleToRotate);
		}
		
		// The hull drives forward only when it faces within 10 degrees of the target, so it turns
		// in place first.
		if (Mathf.Abs(AngleToRotate)<10f)
		if ((transform.position - _TargetPosition).magnitude > closeDistanceToTarget)
			Move(1);
	}
	//---------------override-------------------
	public override void SeekNearsetTargetToMove(){
		ICollection<GameObject> keys = StaticClassWithVariables.AllActiveObjects.Keys;		
		_timerToSeekNearestTargetToMove+= Time.deltaTime;
		// The timer is reset only after the MoveAim check. While a non-main target is held it
		// keeps growing, so the next eligible call searches immediately.
		if (_timerToSeekNearestTargetToMove < 1f) return;
		
		// A target chosen earlier by this search is kept. Only a null MoveAim or the player's
		// point gets replaced.
		if ((MoveAim != null) && (MoveAim != mainMoveAim))
			return; 
		
		_timerToSeekNearestTargetToMove=0;
		GameObject tmpGameObject = null;
		float tmpFloat = 1000f;
		// Picks the nearest priority object on another side within SensorRange, skipping
		// BadMoveAim. If none is found, MoveAim becomes null and Update restores mainMoveAim.
		foreach (GameObject monitorObj in keys)
		{
			if (gameObject == monitorObj) continue;	
			if (MySide == StaticClassWithVariables.AllActiveObjects[monitorObj].MySide) continue;
			if ((BadMoveAim != null) && (monitorObj == BadMoveAim.gameObject)) continue;
			float _distance = (this.gameObject.transform.position - StaticClassWithVariables.AllActiveObjects[monitorObj].transform.position).magnitude; 
			if (_distance > SensorRange) continue;
			if (IsPriorityTarget(monitorObj)) 
				if (tmpFloat > _distance){
					tmpFloat = _distance;
					tmpGameObject = monitorObj;
				}
				
		}
		if (tmpGameObject != null) {MoveAim = tmpGameObject.transform;} else {	MoveAim = null;	}
	}
	
	public void Reload()
	{
		// Consumes one shared reload only when a reload remains and the magazine is not already
		// full.
		if (StaticClassWithVariables.reloadsCount>0 && shotsLeft < maxShots)
			{
				StaticClassWithVariables.reloadsCount-=1;
				shotsLeft = maxShots;
				MainInterfaceScript.instance.PrintFlyingMessage("reloaded!", transform.position, Color.green, 2.0f);
			}
	}

	public void bornTheTank()
	{			
		if (StaticClassWithVariables.supportTanksCount<=0) return;
	
		// checkingFreeSpace returning Vector3.zero is treated as no free spot within 1.5 units.
		Vector3 retVector = StaticServiceClass.checkingFreeSpace(transform.position, 1.5f);
		if (retVector!=Vector3.zero){
			// Spawning requires a positive supportTanksCount, but the count is not decreased here.
			MainDoScript.instance.bornTheSupport(retVector, ActiveObjType.Tank);
		}
		else{
			MainInterfaceScript.instance.PrintFlyingMessage("no free space to deploy here", transform.position, Color.magenta, 2.0f);
		}
	}

public void bornTheMRL()
	{			
		if (StaticClassWithVariables.supportMRLCount<=0) return;		
		Vector3 retVector = StaticServiceClass.checkingFreeSpace(transform.position, 1.5f);
		if (retVector!=Vector3.zero){
			MainDoScript.instance.bornTheSupport(retVector, ActiveObjType.MRL);
		}
		else{
			MainInterfaceScript.instance.PrintFlyingMessage("no free space to deploy here", transform.position, Color.magenta, 2.0f);
		}
	}

	protected override void OnEnable() {
        base.OnEnable();
    }
    
	protected override void OnDisable() {
        base.OnDisable();
    }

	//-------------------------------
	public void MyVisibility(bool stat){
	 // Toggles every MeshRenderer in the tank's hierarchy, including the root. Other renderer
	 // types are left as they are.
	 Component[] stuffs= gameObject.GetComponentsInChildren<Transform>();
	 	foreach (Transform tr in stuffs) { 
			if (tr.GetComponent<MeshRenderer>() != null) {
				tr.GetComponent<MeshRenderer>().enabled =stat;
			}
		}
	}
}
