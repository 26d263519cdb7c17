using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Tank unit: each active frame it refreshes paths, picks a move target, aims turret and barrel,
/// fires when aligned, then drives toward the next waypoint.
/// </summary>
public class TankScript:ArmedActiveObject
{
	private GameObject Body;
	private GameObject Turret;
	private GameObject Cannon;
	public Vector3 ZeroDirection;
	private float RotateSpeed=108f;
	private float TowerRotateSpeed=108f;
	private float UpDownCannonRotateSpeed=20f;
	private float ForwardSpeed=1.4f;
	private float _timerToResetMoving=0f;//таймер делает так чтоб если объект стоит около 0.5 секунд то значит он не двигался. для галочек
	private float _timerToSeekNearestTargetToMove=0f;//таймер поиска мувэйма один раз в секунду
	private GameObject dustObj;
	
	
	void Awake()
	{
		// Created in Awake so SetOrder(defend), which Start may call, already has a transform to
		// store the defend point in.
		savedTransform=new GameObject("localAim").transform;//штучки необходимые для айдов и орденов
	}
	
	// Use this for initialization
	void Start ()
	{
		// Child names are fixed; a renamed child in the prefab makes Find return null and Start
		// throws.
		Body=transform.Find("Corpus_001").gameObject;
		Turret=Body.transform.Find("Tower_001").gameObject;
		Cannon=Turret.transform.Find("Cannon_001").gameObject;
		dustObj=Instantiate(MainResContainer.instance.EnvPrefabs[0],transform.position,Quaternion.identity) as GameObject;
		dustObj.transform.parent=gameObject.transform;
		SeekerClass=GetComponent<Seeker>();
		// BaseStart must run before the default order, because SetOrder reads the position and
		// sets move targets that the base setup may overwrite.
		BaseStart();//вызываем первый бейз старт
		// Player tanks with no order default to defending their spawn point.
		if(MySide==ObjSide.Blue && MyOrder==OrderTypes.none ) SetOrder(OrderTypes.defend);
		Initialization();
	}
	
	public override void Initialization ()
	{
		Mytype=ActiveObjType.Tank;//задаем тип
		MyWeapon=gameObject.GetComponent<Cannon>();
		firingPoint=Turret;
		base.Initialization ();//вызываем базовую инициализацию 
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(AmIActive())//если объект сейчас выделен - он активен
		{
			UpdateGraphsAndRescanPath();//обновляем пути и поиск цели для атаки
			// Runs after path update and before target seeking and aiming, so this frame's aiming
			// uses the freshly chosen FireAim.
			BaseUpdate(true);//вызываем апдейт для обощек листов и например поиск первой ближайшей цели

			SeekNearsetTargetToMove();
			if(ToFireAimTurretFollowing())Shoot();
			CurrentMoveAimPosition=SearchNextWaypoint();
			// Far from MoveAim, waypoints are approached to 0.5; only near the target is the
			// larger closeDistanceToTarget stop radius used.
			if(MoveAim!=null && (Vector3.Distance(transform.position,MoveAim.transform.position)>closeDistanceToTarget))
			{
			MoveToPosition(CurrentMoveAimPosition,false);
			}else{
				MoveToPosition(CurrentMoveAimPosition,true);
			}
			
		}
		DustDrawing();
		
	}
	
	
	void LateUpdate()
	{
		// Cleared after every frame; Move and Rotate set it again next frame, so it only reads
		// true in frames where the tank actually moved.
		ImMoving=false;//принудительно прописавани булевую переменную , что объект не движется
	}
	
	/// <summary>
	/// Dust switches on at once when moving but off only after 0.5 s of standstill, so short stops
	/// while turning don't flicker it.
	/// </summary>
	private void DustDrawing()
	{
		if(ImMoving) 
		{
			dustObj.particleSystem.enableEmission=true;
			_timerToResetMoving=0f;
			return;
		}else{
		  _timerToResetMoving+=Time.deltaTime;
			if(_timerToResetMoving>0.5f)
			{
				dustObj.particleSystem.enableEmission=false;
				_timerToResetMoving=0f;
			}
		}
	}
	
	void UpdateGraphsAndRescanPath_old()//возможно переплетение походу. из-за асинхроного вызова 
	{
		_PathFindDeltatime+=Time.deltaTime;
		if(PathFindInterface.instance.UpdateBusyFlag  || MoveAim==null) return;
		if(Vector3.Distance(MoveAim.transform.position,transform.position)<closeDistanceToTarget) 
		{
			_currentMovePath=null;//если прошли то обнул;
			_PathFindDeltatime=0f;
			return;
		}
		// Random 0.5 to 1 s interval spreads rescans of many tanks over different frames.
		if(_PathFindDeltatime>0.5f+UnityEngine.Random.Range(0f,0.5f))
		{
			PathFindInterface.instance.ActiveObstacleRescan(gameObject);
			_PathFindDeltatime=0f;
			_currentMovePath=SeekerClass.StartPath (transform.position , MoveAim.position);
			
			currentWaypoint=0;
			ForceSearchNextWaypoint();
		}
	}
	
	/// <summary>
	/// The hull's forward axis is local +X (transform.right), not +Z; _direction 1 drives forward,
	/// -1 backward.
	/// </summary>
	protected override void  Move (int _direction)//передвежение 
	{
		// Speed is per second: at 1.4 units/s and 0.02 s per frame the tank moves 0.028 units.
		Vector3 moveVector=transform.right*Time.deltaTime*ForwardSpeed;
		base.Move (0);
		moveVector*=_direction;
		rigidbody.MovePosition(rigidbody.position+moveVector);
		ImMoving=true;
	}
	
	private void Rotate(int _direction) //поворот
	{
		Quaternion newRotation;
		if(_direction==1)
		{
			newRotation=Quaternion.Euler(0,RotateSpeed*Time.deltaTime,0);
		}else{
			newRotation=Quaternion.Euler(0,-1*RotateSpeed*Time.deltaTime,0);
		}
		// Turns by RotateSpeed degrees per second about Y; any _direction other than 1 turns the
		// negative way.
		rigidbody.MoveRotation(rigidbody.rotation*newRotation);
		ImMoving=true;
	}
	
	public void TurretRotate(int _direction)  //поворот башни
	{
		Turret.transform.Rotate(Vector3.up*Time.deltaTime*_direction*TowerRotateSpeed);
		// Tiny torque keeps the rigidbody awake while only the turret moves.
		rigidbody.AddRelativeTorque(Vector3.up*0.00001f);
	}
	
	/// <summary>
	/// Beyond ±5 degrees the turret turns at its fixed speed; within ±5 it snaps by the remaining
	/// angle in one frame.
	/// </summary>
	public void TurretRotate(float  angle)  //поворот башни
	{
		if(angle>5f){TurretRotate(1);return;}
		if(angle<-5f){TurretRotate(-1);return;}
		Turret.transform.Rotate(Vector3.up*(angle));
		rigidbody.AddRelativeTorque(Vector3.up*0.00001f);
	}
	
	
	
	public void  TurretUpDown(int _direction)  //поворот ствола
	{
		// Barrel pitches about local Z at 20 degrees per second.
		Quaternion tempRotate=Quaternion.AngleAxis(Time.deltaTime*_direction*UpDownCannonRotateSpeed,Vector3.forward);
		tempRotate*=Cannon.transform.localRotation;
		float testAngl=tempRotate.eulerAngles.z;
		// Maps 0..360 Euler angles to -180..180, e.g. 350 becomes -10.
		testAngl=testAngl>180f?testAngl-360f:testAngl;
		// Elevation stays strictly between -10 and 30 degrees; a step that would leave the range
		// is dropped, not clamped.
		if(testAngl>-10f && testAngl<30f)Cannon.transform.localRotation=tempRotate;
	}
	
	public void  TurretUpDown(float angle)  //поворот ствола
	{
		// Same as the turret: steps at fixed speed outside ±2 degrees, snaps inside.
		if(angle>2f){TurretUpDown(1);return;}
		if(angle<-2f){TurretUpDown(-1);return;}
		Quaternion tempRotate=Quaternion.AngleAxis(angle,Vector3.forward);
		tempRotate*=Cannon.transform.localRotation;
		float testAngl=tempRotate.eulerAngles.z;
		testAngl=testAngl>180f?testAngl-360f:testAngl;
		if(testAngl>-10f && testAngl<30f)Cannon.transform.localRotation=tempRotate;
	}
	
	
	/// <summary>
	/// Returns true only when turret yaw is within 5 degrees and barrel pitch within 2 degrees of
	/// the target; with no target it returns turret and barrel toward neutral and returns false.
	/// </summary>
	public bool ToFireAimTurretFollowing()
	{
		float tempAngle;
		if(FireAim==null) 
			{
			tempAngle=Turret.transform.localRotation.eulerAngles.y;	
			tempAngle=tempAngle>180?tempAngle-360:tempAngle;
			if(tempAngle>5)
				{
					TurretRotate(-1);
				}
				if(tempAngle<-5)
				{
					TurretRotate(1);
				}
			float testA=Cannon.transform.localRotation.eulerAngles.z;
			testA=testA>180?testA-360:testA;
			if(testA>5)
				{
					TurretUpDown(-1);
				}
				if(testA<-5)
				{
					TurretUpDown(+1);
				}
			return false;	
			}
		Vector3 relativePos = FireAim.position - transform.position;
		// The extra -90 degree yaw matches the turret's +X forward axis, so 0 means pointing at
		// the target.
		Quaternion tempAngl=Quaternion.LookRotation(relativePos)*Quaternion.Inverse(Turret.transform.rotation)*Quaternion.Euler(0,-90,0);
		tempAngle=tempAngl.eulerAngles.y>180?tempAngl.eulerAngles.y-360:tempAngl.eulerAngles.y;
		// Near 180 degrees the sign flips frame to frame, so the turret is forced to keep turning
		// one way.
		if(Mathf.Abs(tempAngle)>175)
		{
			TurretRotate(1);
		}else{
		TurretRotate(tempAngle);
		}
		Vector3 curCannonPoin=Cannon.transform.InverseTransformPoint(FireAim.position);
		// Elevation from the target in barrel space: asin(y / distance), e.g. y 1 at distance 2
		// gives 30 degrees.
		float curCAnnonAngle=Mathf.Rad2Deg*Mathf.Asin(curCannonPoin.y/curCannonPoin.magnitude);
		TurretUpDown(curCAnnonAngle);
		if(Mathf.Abs(tempAngle)<5f && Mathf.Abs(curCAnnonAngle)<2f){return true;}
		return false;
	}
	
	public bool ToFireAimTurretFollowingOld()
	{
		float tempAngle;
		if(FireAim==null) 
			{
			tempAngle=Turret.transform.localRotation.eulerAngles.y;	
			tempAngle=tempAngle>180?tempAngle-360:tempAngle;
			if(tempAngle>5)
				{
					TurretRotate(-1);
				}
				if(tempAngle<-5)
				{
					TurretRotate(1);
				}
			float testA=Cannon.transform.localRotation.eulerAngles.z;
			testA=testA>180?testA-360:testA;
			if(testA>5)
				{
					TurretUpDown(-1);
				}
				if(testA<-5)
				{
					TurretUpDown(+1);
				}
			return false;	
			}
		Vector3 relativePos = FireAim.position - transform.position;
		Quaternion tempAngl=Quaternion.LookRotation(relativePos)*Quaternion.Inverse(Turret.transform.rotation)*Quaternion.Euler(0,-90,0);
		tempAngle=tempAngl.eulerAngles.y>180?tempAngl.eulerAngles.y-360:tempAngl.eulerAngles.y;
		if(Mathf.Abs(tempAngle)>5)
			{
				if(Mathf.Abs(tempAngle)>175)
				{
					TurretRotate(1);
				}else
					{
						if(tempAngle>5)
						{
							TurretRotate(1);
						}
						if(tempAngle<-5)
						{
							TurretRotate(-1);
						}
					}
			}
		Vector3 curCannonPoin=Cannon.transform.InverseTransformPoint(FireAim.position);
		float curCAnnonAngle=Mathf.Rad2Deg*Mathf.Asin(curCannonPoin.y/curCannonPoin.magnitude);
		if(curCAnnonAngle>2f){TurretUpDown(1);}
		if(curCAnnonAngle<-2f){TurretUpDown(-1);}
		if(Mathf.Abs(tempAngle)<5f && Mathf.Abs(curCAnnonAngle)<2f){return true;}
		return false;
	}
    
	
	void Shoot()
	{
		
		GameObject shootingTarget;
		// Reload time, target presence and the 0.25 s scan throttle are all checked before the
		// raycast.
		if(!CanShoot(out shootingTarget)) return;//может или нет производить огонь и возвращает цель проверки
		AudioManager.Play(onFireAC,transform);
		// Ray starts 0.1 above the turret along the barrel's +X axis.
		Ray newRay=new Ray(Turret.transform.position+new Vector3(0,0.1f,0),Cannon.transform.right);
		MyWeapon.Shoot(newRay,shootingTarget,gameObject);
	}
	
	
	/// <summary>
	/// Fires only when the nearest non-own hit within RangeOfFire is a registered object of another
	/// side; the out value can be set even when it returns false, e.g. for a blocking ally.
	/// </summary>
	public bool CanShoot(out GameObject returnedGameObjectToFire)
	{
		float curMin=1000f;
		GameObject selectedObj=null;
		returnedGameObjectToFire=null;
		if(MyWeapon.timerToReload<MyWeapon.RateOfFire)return false;//1е обследуем возможность выстрела по времени
		if(FireAim==null)return false; //если нет цели то возвращаемся
		// Reset only once this check passes, so a blocked shot waits another 0.25 s before
		// retrying.
		if(MyWeapon.timerToScanObst<0.25f)return false;//сканируем раз в 4 фпс нечего перегружать
		MyWeapon.timerToScanObst=0f;
		Ray newRay=new Ray(Turret.transform.position,FireAim.transform.position-Turret.transform.position);//рэй длиной райнджа оружия 
		// Ray reaches twice the weapon range so obstacles just past range still count as nearest;
		// range is enforced on curMin later.
		RaycastHit[] tempHit=Physics.RaycastAll(newRay,(MyWeapon.RangeOfFire*2f));
			if(tempHit.Length>0)//если рей не провалился
			{
					foreach(RaycastHit currentHit in tempHit)
					{
						// Skips the tank's own colliders.
						if(currentHit.collider.transform.IsChildOf(transform))continue;//тот что объект пускающий рей
						// Hits are compared by root object, so compound colliders of one unit
						// count as one.
						GameObject tempObj=currentHit.collider.transform.root.gameObject;//засовываем в корневые обьекты
						// Only own-side mobile units are ignored; own-side static objects still
						// block the line of fire.
						if(StaticClassWithVariables.AllActiveObjects.ContainsKey(tempObj)//если он в списке активных объектов
						&& StaticClassWithVariables.AllActiveObjects[tempObj].MySide==MySide//то смотрим не мой ли это тип
						&& StaticServiceClass.isMobileType(tempObj))continue;//переходим к следующему если это мой обьект пускающий рей выстрела
						if((Turret.transform.position-tempObj.transform.position).magnitude<curMin)
						{
							curMin=(Turret.transform.position-tempObj.transform.position).magnitude;
							selectedObj=tempObj;
						}
					}
				if(selectedObj==null)return false;//если это не цель провалились то обнул
				if(StaticClassWithVariables.AllActiveObjects.ContainsKey(selectedObj) && MyWeapon.RangeOfFire>curMin) //должно быть вместе иначе выпадет наружу
				{
					
					returnedGameObjectToFire=selectedObj;
					if(StaticClassWithVariables.AllActiveObjects[selectedObj].MySide!=MySide)return true;//если это не броня то можно стрелять
				}
			}else{
			return false;
			}
		return false;
	}
	
	/// <summary>
	/// finaly selects the stop radius: closeDistanceToTarget at the final target, 0.5 at
	/// intermediate waypoints.
	/// </summary>
	public void MoveToPosition(Vector3 _TargetPosition,bool finaly)
	{
		float tempAngle=0f;
		
		if(mainMoveAim!=null) //улетел
		{
			// A move order ends once within minDistancetoAim of the main target.
			if((transform.position-mainMoveAim.transform.position).magnitude <minDistancetoAim && MyOrder==OrderTypes.move) //если уже начали атаковать то игнорим
			{
				MyOrder=OrderTypes.none;
			}
		}
		float closeDistToTarget;
		if(finaly)
		{
			closeDistToTarget=closeDistanceToTarget;
		}else
		{
			closeDistToTarget=0.5f;
		}
						
		if((transform.position-_TargetPosition).magnitude<closeDistToTarget) return;
		// When chasing the target it attacks, it stops at minDistanceToAttackedEnemyTarget to
		// shoot instead of closing in.
		if(FireAim!=null && MoveAim==FireAim){if((transform.position-FireAim.transform.position).magnitude < minDistanceToAttackedEnemyTarget)return;}
		Vector3 directionVector=_TargetPosition-transform.position;
		// Steering is skipped when the target is closer than two frames of travel, so the hull
		// doesn't spin over a point it is about to reach.
		if(directionVector.magnitude>ForwardSpeed*Time.deltaTime*2f)
		{
			Quaternion newAngle=Quaternion.LookRotation(directionVector)*Quaternion.Inverse(transform.rotation)*Quaternion.Euler(0,-90,0);
			tempAngle=newAngle.eulerAngles.y>180?newAngle.eulerAngles.y-360:newAngle.eulerAngles.y;
			if(tempAngle>5)
				{
					Rotate(1);
				}
				if(tempAngle<-5)
				{
					Rotate(-1);
				}
		}
		
		// Drives only while heading error is under 10 degrees, so sharp turns happen in place.
		if(Mathf.Abs(tempAngle)<10f)
			{
				if((transform.position-_TargetPosition).magnitude >closeDistToTarget)
				{
					Move(1);
				}
			}	
	}
	
	public void MoveToPosition_old(Vector3 _TargetPosition)
	{
		float tempAngle=0f;
		
		if(mainMoveAim!=null) //улетел
		{
			if((transform.position-mainMoveAim.transform.position).magnitude <minDistancetoAim && MyOrder==OrderTypes.move) //если уже начали атаковать то игнорим
			{
				MyOrder=OrderTypes.none;
			}
		}
		if((transform.position-_TargetPosition).magnitude<closeDistanceToTarget) return;//блок для подходящую близость и служит очередным рестартом
		if(FireAim!=null && MoveAim==FireAim){if((transform.position-FireAim.transform.position).magnitude < minDistanceToAttackedEnemyTarget)return;}
		Vector3 directionVector=_TargetPosition-transform.position;
		if(directionVector.magnitude>ForwardSpeed*Time.deltaTime*2f)
		{
			Quaternion newAngle=Quaternion.LookRotation(directionVector)*Quaternion.Inverse(transform.rotation)*Quaternion.Euler(0,-90,0);
			tempAngle=newAngle.eulerAngles.y>180?newAngle.eulerAngles.y-360:newAngle.eulerAngles.y;
			if(tempAngle>5)
				{
					Rotate(1);
				}
				if(tempAngle<-5)
				{
					Rotate(-1);
				}
		}
		
		if(Mathf.Abs(tempAngle)<10f)
			{
				if((transform.position-_TargetPosition).magnitude >minDistancetoAim)
				{
					Move(1);
				}
			}	
	}
	
	/// <summary>
	/// At most once per second picks the nearest non-civilian enemy within SensorRange that passes
	/// IsPriorityTarget; follow, assist and hold orders and a move target other than mainMoveAim
	/// suppress it.
	/// </summary>
	public override void SeekNearsetTargetToMove()
	{
		ICollection<GameObject> mics=StaticClassWithVariables.AllActiveObjects.Keys;
		_timerToSeekNearestTargetToMove+=Time.deltaTime;
		if(_timerToSeekNearestTargetToMove<1f)return;
		if(MoveAim!=null && MoveAim!=mainMoveAim)return;
		if(MyOrder==OrderTypes.follow || MyOrder==OrderTypes.assist) return;
		if(MyOrder==OrderTypes.hold) return;
		// Timer resets only after all early exits, so a blocked search retries every frame until
		// allowed.
		_timerToSeekNearestTargetToMove=0f;
		GameObject tempMoveAim=null;
		float tempMinMoveAimDistance=1000f;
		foreach(GameObject curObj in mics)
		{
			if(gameObject==curObj)continue;//если это я
			if(MySide==StaticClassWithVariables.AllActiveObjects[curObj].MySide)continue;//если это свои гонцы
			if(StaticClassWithVariables.AllActiveObjects[curObj].MySide==ObjSide.Civilian) continue;
			if(BadMoveAim!=null && curObj==BadMoveAim.gameObject)continue;//если это тупая цель
			float curDist=(gameObject.transform.position-StaticClassWithVariables.AllActiveObjects[curObj].transform.position).magnitude;
			float reqDist=SensorRange;
			if(curDist>reqDist)continue;//если запросы пространства не совпадают чтоб не тупил
			if(IsPriorityTarget(curObj))
			{
				if(tempMinMoveAimDistance>curDist)
				{
					tempMinMoveAimDistance=curDist;
					tempMoveAim=curObj;
				}
			}
		}
		if(tempMoveAim!=null)
		{
			MoveAim=tempMoveAim.transform;//строимся на найденный путь
		}else MoveAim=null;
	}
	
	/// <summary>
	// переопределить изменялку порядков
	/// </summary>
	/// <param name="newOrder">New order.</param>
	public override void SetOrder(OrderTypes newOrder)
	{
		MyOrder=newOrder;
		if(newOrder==OrderTypes.defend)
		{
			MainInterfaceScript.instance.PrintMessage("Ok, Ill defend here",transform.position,2f);
			// Defend point is a copy of the current position, so later movement doesn't shift it.
			savedTransform.position=new Vector3(transform.position.x,transform.position.y,transform.position.z);
			mainMoveAim=savedTransform;
			MoveAim=mainMoveAim;
			// 99 forces the path and target timers past their thresholds so the next frame reacts
			// at once.
			_PathFindDeltatime=99f;//обнулим чтоб 0.5 секунды не ключал системы поиска
			_timerToSeekNearestTargetToMove=99f;//для чистоты эксперимента
			_currentMovePath=null;//обнулим чтоб он не двигался по той тропе
		}
		
		if(newOrder==OrderTypes.assist)
		{
			MainInterfaceScript.instance.PrintMessage("Ok, Ill assist You",transform.position,2f);
			// Assist and follow track the object named "MainBattleTank"; without it Find returns
			// null and this line throws.
			mainMoveAim=GameObject.Find("MainBattleTank").transform;
			MoveAim=null;//обнулим чтоб он не двигался по той тропе
			_PathFindDeltatime=99f;//обнулим чтоб 0.5 секунды не ключал системы поиска
		}
		
		if(newOrder==OrderTypes.follow)
		{
			MainInterfaceScript.instance.PrintMessage("Ok, Ill follow",transform.position,2f);
			mainMoveAim=GameObject.Find("MainBattleTank").transform;
			MoveAim=null;//обнулим чтоб он не двигался по той тропе
			_PathFindDeltatime=99f;//обнулим чтоб 0.5 секунды не ключал системы поиска
		}
		if(newOrder==OrderTypes.hold)
		{
			MainInterfaceScript.instance.PrintMessage("Ok, I won't move from here",transform.position,2f);
			mainMoveAim=null;
			MoveAim=null;
			_PathFindDeltatime=99f;//обнулим чтоб 0.5 секунды не ключал системы поиска
			_timerToSeekNearestTargetToMove=99f;//для чистоты эксперимента
			_currentMovePath=null;//обнулим чтоб он не двигался по той тропе
		}
		
		if(newOrder==OrderTypes.none)
		{
			_timerToSeekNearestTargetToMove=99f;
			MainInterfaceScript.instance.PrintMessage("ready to get orders",transform.position,2f);
		}
	}
	
	/// <summary>
	/// Makes the next frame search for a target at once.
	/// </summary>
	public override void ForceUpdateGraphs ()
	{
		_timerToSeekNearestTargetToMove=100f;
		searchNextWayPointTimer=0f;
	}
	
	
	protected override void OnEnable ()
	{
		base.OnEnable ();
	}
	
	protected override void OnDisable ()
	{
		base.OnDisable ();
	}
	void OnDestroy()
	{
		// The defend marker is a separate scene object and must be destroyed with the tank.
		if(savedTransform!=null)Destroy(savedTransform.gameObject);//удаление объекта
	}
	
}
