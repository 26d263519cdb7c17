/*
 * Aims a turret at FireAim every frame by yawing the turret part and pitching the cannon, then
 * fires the attached Cannon weapon once both errors are small. ToFireAimTurretFollowing drives the
 * angle overloads of TurretRotate and TurretUpDown, which switch to fixed-speed steps when the
 * error is large. Shoot fires only when CanShoot finds that the reload is done, an obstruction
 * scan is due, and the nearest object on the line to the target is an enemy.
 */
using UnityEngine;

public class CannonTurretScript : ArmedActiveObject 
{
	private GameObject Body;
	private GameObject Turret;
	private GameObject Cannon;
	
	public Vector3 ZeroDirection;

	public float maxspeed=1;
	public float TurretRotateSpeed=1;
	public float CannonRiseSpeed=1;
	private float TowerRotateSpeed=90;
	private float UpDownCannonRotateSpeed=20;
	
	public GameObject fire1;
	public GameObject fire2;
	
	void Start()
	{
		// These child lookups have to run before Initialization, because Initialization assigns
		// Turret as firingPoint.
		Body = transform.Find("CannonTurretV4").gameObject;
		Turret = Body.transform.Find("2_001").gameObject;
		Cannon = Turret.transform.Find("2_000").gameObject;
	
		BaseStart();
		Initialization();
		
		
	}
	
	public override void Initialization()
	{
		Mytype=ActiveObjType.CannonTurret;
		MyWeapon = gameObject.GetComponent<Cannon>();
		MaxFireAimTime = 15f;
		firingPoint = Turret;
		base.Initialization();
		
	
	}
	
	void Update()
	{
		if(!AmIActive())return;
			
		BaseUpdate(true);
		
		if(Health<MaxHealth*0.7f)
		{
			if(!fire1.activeSelf)fire1.SetActive(true);
		}
		else
		{
			if(fire1.activeSelf)fire1.SetActive(false);
		}
		
		if(Health<MaxHealth*0.3f)
		{
			if(!fire2.activeSelf)fire2.SetActive(true);
		}
		else
		{
			if(fire2.activeSelf)fire2.SetActive(false);
		}
		
		if(ToFireAimTurretFollowing())
			Shoot();
	}
	
	void LateUpdate()
	{
	}
	
	public void TurretRotate(int _direction)
	{
		Turret.transform.Rotate(Vector3.up * Time.deltaTime * _direction * TowerRotateSpeed );
	}
	
	/// <summary>
	/// A yaw error within 5 degrees is turned all at once, and anything larger is turned at 90
	/// degrees per second. For example, an error of 3 snaps this frame, while 30 turns by
	/// 90*deltaTime.
	/// </summary>
	public void TurretRotate(float angle)
	{
		if(angle>5)
		{
			TurretRotate(1);
			return;
		}
		
		if(angle<-5)
		{
			TurretRotate(-1);
			return;
		}
		
		Turret.transform.Rotate(Vector3.up * angle );
	}
	
	public void TurretUpDown(int _direction)
	{
		Quaternion qntTmp = Quaternion.AngleAxis(Time.deltaTime*_direction*UpDownCannonRotateSpeed,Vector3.right);
		qntTmp*=Cannon.transform.localRotation;
		float tmpAngle=qntTmp.eulerAngles.x; 
		// Euler x comes back in [0,360), and folding it to (-180,180] lets the limits read as
		// -30..20, so 350 becomes -10. A step that would leave that range is dropped, not clamped.
		tmpAngle=tmpAngle>180?tmpAngle-360:tmpAngle;
		if(tmpAngle>-30&&tmpAngle<20)
		{
			Cannon.transform.localRotation = qntTmp;
		}
		
	}
	
	public void TurretUpDown(float angle)
	{
		
		// angle is the elevation, positive when the target is above. In Unity a positive rotation
		// about the local right axis tilts the barrel down, so the direction is inverted.
		if(angle>2)
		{
			TurretUpDown(-1);
			return;
		}
		
		if(angle<-2)
		{
			TurretUpDown(1);
			return;
		}
	
		Quaternion qntTmp = Quaternion.AngleAxis(-angle,Vector3.right);
		qntTmp*=Cannon.transform.localRotation;
		float tmpAngle=qntTmp.eulerAngles.x; 
		tmpAngle=tmpAngle>180?tmpAngle-360:tmpAngle;
		if(tmpAngle>-30&&tmpAngle<20)
		{
			Cannon.transform.Rotate(Vector3.right * angle * -1);
		}
	}
	
	
		
	public bool ToFireAimTurretFollowing()
	{
		if(FireAim==null)
		{
			return false;
		}
		
		Vector3 tmp;
		Quaternion tmpRot;
		float AngleToAim;
		tmp=FireAim.position-Turret.transform.position;
		tmpRot = Quaternion.Inverse (Turret.transform.rotation)*Quaternion.LookRotation(tmp);
		AngleToAim = tmpRot.eulerAngles.y>180?tmpRot.eulerAngles.y-360:tmpRot.eulerAngles.y;
		// Near ±180 the folded angle can change sign from one frame to the next, so a target
		// behind the turret is turned toward in one fixed direction.
		if (Mathf.Abs(AngleToAim)>175)
		{
			TurretRotate(1);
		}
		else
		{
			TurretRotate(AngleToAim);
		}
		
		tmp = Cannon.transform.InverseTransformPoint(FireAim.position);
		float AngleToAimUpDown=Mathf.Rad2Deg*Mathf.Asin( tmp.y/tmp.magnitude );
		TurretUpDown(AngleToAimUpDown);
		
		// The turret counts as aligned under 4 degrees of yaw and 2 of pitch, and Update calls
		// Shoot only then.
		if ( Mathf.Abs(AngleToAim)<4 && Mathf.Abs(AngleToAimUpDown)<2 )
		{
			return true;
		}
		
		return false;
		
	}
	
	
	
	
	private void Shoot()
	{
		GameObject gameObjectToFire;
		if(!CanShoot(out gameObjectToFire))return;
			
		AudioManager.Play(onFireAC,transform);
			
		Ray ray = new Ray(Cannon.transform.position + new Vector3(0, 0, 0.1f), Cannon.transform.forward);
		MyWeapon.Shoot(ray, gameObjectToFire, gameObject);
		
	}
	
	// here is preproccessing before reloading 
	public bool CanShoot(out GameObject returnedGameObjectToFire)
	{
		float tmpLenght=1000;
		GameObject tmpGameObject=null;
		returnedGameObjectToFire=null;
		
		if(MyWeapon.timerToReload<MyWeapon.RateOfFire)
		{
			return false;
		}
		
		if(FireAim==null)
		{
			return false;
		}
		
		// The line-of-sight scan runs only once timerToScanObst reaches 0.25, and passing the
		// check resets that timer to zero.
		if(MyWeapon.timerToScanObst<0.25f)
		{
			return false;
		}
		else
		{
			MyWeapon.timerToScanObst=0;
		}
		
		
		Ray ray = new Ray(Turret.transform.position, FireAim.transform.position-Turret.transform.position);
		RaycastHit[] hits = Physics.RaycastAll(ray,MyWeapon.RangeOfFire*2);
		if (hits.Length<=0)
		{
			return false;
		}
		
		
		// Own colliders are skipped. The nearest hit is chosen by the distance to its root
		// object's position, not to the hit point, and a root 1000 or more away is never picked.
		foreach(RaycastHit hit in hits)
		{
			if(hit.collider.transform.IsChildOf(this.transform))continue;
			GameObject tmpHitGameObject=hit.collider.transform.root.gameObject;
			
			if((Turret.transform.position-tmpHitGameObject.transform.position).magnitude<tmpLenght)
			{
				tmpLenght=(Turret.transform.position-tmpHitGameObject.transform.position).magnitude;
				tmpGameObject=tmpHitGameObject;
			}
		}
		
		// The out value is set for any registered object within range, friendly ones included, but
		// true is returned only for an object on the other side.
		if(tmpGameObject!=null && StaticClassWithVariables.AllActiveObjects.ContainsKey(tmpGameObject))
		if(MyWeapon.RangeOfFire>tmpLenght)
		{
			returnedGameObjectToFire=tmpGameObject;
			if(StaticClassWithVariables.AllActiveObjects[tmpGameObject].MySide!=MySide)
			{
				return true;
			}
		}
			
		return false;
		
	}
	
	
	
	public override void imDestroyed()
	{
		// Once the flag is set, later calls return at once. The object is removed 0.1 s later and
		// the explosion after 3 s.
		if(iWillBeDestroyed)return;
		
		base.imDestroyed();
		
		GameObject tmpGO = GameObject.Find("MainCamera");
		Debug.Log(tmpGO.name);
		CameraScript cs=tmpGO.GetComponent<CameraScript>();
		cs.ShakeCamera();
		
		iWillBeDestroyed=true;

		GameObject tmp = Instantiate(MainResContainer.instance.WeaponPrefabs[4], transform.position, Quaternion.identity) as GameObject;
		Destroy(tmp, 3f);
		Destroy(this.gameObject,0.1f);
	}
	
	protected override void OnEnable()
	{
		base.OnEnable();
	}
	
	protected override void OnDisable()
	{
		base.OnDisable();
	}
	
	

}
