/*
 * Drives a rocket-launcher vehicle each frame: once it is active, it picks the nearest enemy
 * within sensor range as a move target, turns the turret and rocket pod toward FireAim, and fires
 * when both are aligned and a raycast finds an enemy first in line. It then steers the hull toward
 * the next path waypoint. Move and Rotate set ImMoving during Update, DustDrawing reads it in the
 * same frame, and LateUpdate clears it. The hull, turret and pod all treat their local +X axis as
 * forward.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Pathfinding;


public class MobileRocketLauncher : ArmedActiveObject {
   public GameObject Body; //корпус
   public GameObject Turret; //турель
   public GameObject Cannon; // башен
   public Vector3 ZeroDirection;  // начальное направление орудия
   /// <summary>
   /// Hull yaw speed in degrees per second.
   /// </summary>
   private float RotateSpeed = 108f; 
   private float TowerRotateSpeed = 108f; 
   /// <summary>
   /// Pod pitch speed in degrees per second; at 60 fps one step is about 0.33 degrees.
   /// </summary>
   private float UpDownCannonRotateSpeed = 20f;
   /// <summary>
   /// Hull travel speed in units per second along transform.right.
   /// </summary>
   private float ForwardSpeed = 1.6f;

   /// <summary>
   /// Seconds since the hull last moved or turned; used to delay switching the dust off.
   /// </summary>
   private float _timerToResetMoving;
   /// <summary>
   /// Seconds since the last nearest-enemy search; the search runs only after it passes 1.
   /// </summary>
   private float _timerToSeekNearestTargetToMove;

   private GameObject dustObj;

   public void Awake() {
   }
   void Start() {
      Body=this.gameObject;
      Turret=Body.transform.Find("Turret").gameObject;
      Cannon=Turret.transform.Find("RocketPod").gameObject;
     // The dust emitter is parented to the vehicle so it follows the hull.
     dustObj=(GameObject) Instantiate(MainResContainer.instance.EnvPrefabs[0],transform.position,Quaternion.identity);
     dustObj.transform.parent=gameObject.transform;
     SeekerClass=GetComponent<Seeker>();
     BaseStart();
      // This must be created before SetOrder below, because the defend order stores the spawn
      // position in savedTransform.
      savedTransform=new GameObject("localAim").transform;

     // Blue units spawned with no order start defending their spawn point.
     if(MySide==ObjSide.Blue && MyOrder==OrderTypes.none) SetOrder(OrderTypes.defend);

      Initialization();

   }

   public override void Initialization() {
      Mytype=ActiveObjType.MRL;
      MyWeapon=gameObject.GetComponent<RocketLauncher>();
      // Read by SeekNearsetTargetToMove as the search radius.
      SensorRange=29f;
      firingPoint=Turret;
        base.Initialization();




   }

   void Update() {
      if(AmIActive()) {
        UpdateGraphsAndRescanPath();
         BaseUpdate(true);

         SeekNearsetTargetToMove();
         if(ToFireAimTurretFollowing()) Shoot();

         CurrentMoveAimPosition=SearchNextWaypoint();
         // While the move target is still farther than closeDistanceToTarget, the point is an
         // intermediate waypoint and gets the tight 0.5 stop tolerance.
         if(MoveAim!=null && Vector3.Distance(transform.position,MoveAim.transform.position)>closeDistanceToTarget) MoveToPosition(CurrentMoveAimPosition,false);
         else MoveToPosition(CurrentMoveAimPosition,true);
      }

      DustDrawing();
   }
   void LateUpdate() {
      ImMoving=false;
   }
   private void DustDrawing() {
      if(ImMoving) {
         dustObj.particleSystem.enableEmission=true;
         _timerToResetMoving=0;
      }
      else {
         // Emission stays on until the hull has been still for more than 0.5 seconds in a row, so
         // short pauses do not flicker the dust.
         _timerToResetMoving+=Time.deltaTime;
         if(_timerToResetMoving>0.5f) {
            dustObj.particleSystem.enableEmission=false;
           _timerToResetMoving=0;
         }
      }
   }

   private void UpdateGraphsAndRescanPath_old() {
      _PathFindDeltatime+=Time.deltaTime;
      if(PathFindInterface.instance.UpdateBusyFlag) return;
      if(MoveAim==null) return;
      if(Vector3.Distance(MoveAim.transform.position,transform.position)<closeDistanceToTarget) {
         _currentMovePath=null;
         _PathFindDeltatime=0;
         return;
      }

      // The random 0.5 to 1 second interval keeps many units from replanning in the same frame.
      if(_PathFindDeltatime>0.5f+Random.Range(0f,0.5f)) {
         PathFindInterface.instance.ActiveObstacleRescan(gameObject);
         _PathFindDeltatime=0;
         _currentMovePath=SeekerClass.StartPath(transform.position,MoveAim.position);
         currentWaypoint=0;
         ForceSearchNextWaypoint();

      }

   }

   protected override void Move(int _direction) {
   // The direction is captured before base.Move runs, and a negative _direction drives backward.
   Vector3 Delta=transform.right*Time.deltaTime*ForwardSpeed;
       base.Move(0);
         Delta*=_direction;
         rigidbody.MovePosition(rigidbody.position+Delta);
         ImMoving=true;
   }

   void Rotate(int _direction) {
      Quaternion rotationDelta;
      // Any value other than 1 turns the hull the negative way.
      if(_direction==1) rotationDelta=Quaternion.Euler(new Vector3(0,RotateSpeed*Time.deltaTime,0));
      else rotationDelta=Quaternion.Euler(new Vector3(0,-1f*RotateSpeed*Time.deltaTime,0));
     rigidbody.MoveRotation(rigidbody.rotation*rotationDelta);
      ImMoving=true;
   }

   public void TurretRotate(int _direction) {
      Turret.transform.Rotate(Vector3.up*Time.deltaTime*_direction*TowerRotateSpeed);
      rigidbody.AddRelativeTorque(Vector3.up*0.00001f);
      
   }

   public void TurretRotate(float angle) {
      // Outside ±5 degrees the turret turns at a fixed speed. Inside that band it snaps by the
      // exact remaining angle in one frame.
      if(angle>5f) TurretRotate(1);
      else if(angle<-5f) TurretRotate(-1);
      else {
         Turret.transform.Rotate(Vector3.up*angle);
         rigidbody.AddRelativeTorque(Vector3.up*0.00001f);
         }
   }

   public void TurretUpDown(int _direction) {
      // The pod pitches about its local Z axis. A step that would leave the open range of -10 to
      // 30 degrees is dropped, not clamped: at 29.8 degrees a +0.33 step to 30.13 is refused, and
      // the pod stays at 29.8.
      Quaternion savedRotation=Quaternion.AngleAxis(Time.deltaTime*_direction*UpDownCannonRotateSpeed,Vector3.forward);
      savedRotation*=Cannon.transform.localRotation;
      float angle=savedRotation.eulerAngles.z;
      // eulerAngles is in [0,360). Mapping it to (-180,180] makes 350 read as -10.
      angle=angle>180f? angle-360 :angle;
      if(angle>-10 && angle<30) {
         Cannon.transform.localRotation=savedRotation;
      }
   }

   public void TurretUpDown(float angle) {
      // Beyond ±2 degrees the pod steps at UpDownCannonRotateSpeed. Inside that band it applies
      // the exact angle, subject to the same range check.
      if(angle>2f) TurretUpDown(1);
      else if(angle<-2f) TurretUpDown(-1);
      else {
      Quaternion savedRotation=Quaternion.AngleAxis(angle,Vector3.forward);
      savedRotation*=Cannon.transform.localRotation;
      float ang=savedRotation.eulerAngles.z;
      ang=ang>180f? ang-360 :ang;
      if(ang>-10 && ang<30) {
         Cannon.transform.localRotation=savedRotation;
      }
      }

   }

   public bool ToFireAimTurretFollowing() {
      // With no target, the turret recenters and the pod levels until each is within ±5 degrees.
      if(FireAim==null) {
         float fiCur;
         fiCur=Turret.transform.localRotation.eulerAngles.y;
         fiCur=fiCur>180f? fiCur-360 :fiCur;
         if(fiCur>5f) TurretRotate(-1);
         if(fiCur<-5f) TurretRotate(1);
         float fi2Cur;
         fi2Cur=Cannon.transform.localRotation.eulerAngles.z;
         fi2Cur=fi2Cur>180f? fi2Cur-360 :fi2Cur;
         if(fi2Cur>5f) TurretUpDown(-1);
         if(fi2Cur<-5f) TurretUpDown(1);

         return false;
      }


      Vector3 TargetDirection;
      TargetDirection=FireAim.position-transform.position;
      // For pure yaw this gives the target heading minus the turret heading minus 90, so fi is 0
      // when the turret's +X points at the target. A target 30 degrees to the right gives fi = 30.
      Quaternion rotation=Quaternion.LookRotation(TargetDirection)*Quaternion.Inverse(Turret.transform.rotation)*Quaternion.Euler(0,-90,0);
      float fi=rotation.eulerAngles.y>180f? rotation.eulerAngles.y-360 :rotation.eulerAngles.y;
            // A target almost directly behind is turned toward in one fixed direction, so fi
            // flipping between +180 and -180 cannot make the turret swing back and forth.
            if(Mathf.Abs(fi)>175) 
         {
         	TurretRotate(1);
		}
         else TurretRotate(fi);
      Vector3 d=Cannon.transform.InverseTransformPoint(FireAim.position);
      // This is the elevation of the target in the pod's own frame. For d = (10,1,0),
      // asin(1/10.05) is about 5.7 degrees, so the pod steps up.
      float fi2=Mathf.Rad2Deg*Mathf.Asin(d.y/d.magnitude);
      TurretUpDown(fi2);
	  // The error is measured before this frame's turn, so true means the aim was already within 5
	  // degrees of yaw and 2 degrees of pitch.
	  if(Mathf.Abs(fi)<5 && Mathf.Abs(fi2)<2) return true;
      else return false;
   }

    public bool ToFireAimTurretFollowingOld() { //старая версия прицела
      if(FireAim==null) {
         float fiCur;
         fiCur=Turret.transform.localRotation.eulerAngles.y;
         fiCur=fiCur>180f? fiCur-360 :fiCur;
         if(fiCur>5f) TurretRotate(-1);
         if(fiCur<-5f) TurretRotate(1);
         float fi2Cur;
         fi2Cur=Cannon.transform.localRotation.eulerAngles.z;
         fi2Cur=fi2Cur>180f? fi2Cur-360 :fi2Cur;
         if(fi2Cur>5f) TurretUpDown(-1);
         if(fi2Cur<-5f) TurretUpDown(1);

         return false;
      }


      Vector3 TargetDirection;
      TargetDirection=FireAim.position-transform.position;
      Quaternion rotation=Quaternion.LookRotation(TargetDirection)*Quaternion.Inverse(Turret.transform.rotation)*Quaternion.Euler(0,-90,0);
      float fi=rotation.eulerAngles.y>180f? rotation.eulerAngles.y-360 :rotation.eulerAngles.y;
      // Unlike the current version, this one only steps at fixed speed and never snaps within the
      // dead band.
      if(Mathf.Abs(fi)>5) {
         if(Mathf.Abs(fi)>175) TurretRotate(1);
         else {
            if(fi>5f) TurretRotate(1);
            if(fi<-5f) TurretRotate(-1);
         }
      }
      Vector3 d=Cannon.transform.InverseTransformPoint(FireAim.position);
      float fi2=Mathf.Rad2Deg*Mathf.Asin(d.y/d.magnitude);
      if(fi2>2f) TurretUpDown(1);
      if(fi2<-2f) TurretUpDown(-1);
	  if(Mathf.Abs(fi)<5 && Mathf.Abs(fi2)<2) return true;
      else return false;
   }

   private void Shoot() {
      GameObject targetToFire;
      if(!CanShoot(out targetToFire)) return;
      AudioManager.Play(onFireAC,transform);
      // The ray starts slightly above the pod and points along its +X axis.
      Ray r=new Ray(Cannon.transform.position+new Vector3(0,0.1f,0), Cannon.transform.right);
      MyWeapon.Shoot(r,targetToFire,gameObject);

   }

   public bool CanShoot(out GameObject returnedGameObjectToFire)
   {  float distance=1000;
      GameObject closestObj=null;
      returnedGameObjectToFire=null;
      // The checks run in order: reloaded, a target present, and at least 0.25 s since the last
      // obstacle scan. The scan timer is reset only when all three pass.
      if(MyWeapon.timerToReload<MyWeapon.RateOfFire) return false;
      if(FireAim==null) return false;
      if(MyWeapon.timerToScanObst<0.25f) return false;
      MyWeapon.timerToScanObst=0;
      Ray r=new Ray(Turret.transform.position,FireAim.transform.position-Turret.transform.position);
      // RaycastAll returns hits in no guaranteed order, so the loop below finds the nearest one by
      // itself.
      RaycastHit[] hits=Physics.RaycastAll(r,MyWeapon.RangeOfFire*2);
      if(hits.Length<=0) {
		return false;}
      foreach(var hit in hits) {
         // Friendly mobile units and the vehicle's own colliders do not block the shot. Other
         // objects, such as buildings, do.
         if(hit.collider.transform.IsChildOf(transform)) continue;
         GameObject _go=hit.collider.transform.root.gameObject;
         if(StaticClassWithVariables.AllActiveObjects.ContainsKey(_go) && StaticClassWithVariables.AllActiveObjects[_go].MySide==MySide && StaticServiceClass.isMobileType(_go))
         	continue;
         // Distance is measured to the hit object's root position, not to the hit point. Objects
         // beyond 1000 are never chosen.
         if((Turret.transform.position-_go.transform.position).magnitude<distance) {
            distance=(Turret.transform.position-_go.transform.position).magnitude;
            closestObj=_go;
         }
      }
      if(closestObj==null)
         return false;
      // The nearest blocker must be a registered active object within RangeOfFire. The out value
      // may be set even when the result is false, if that object is on the same side.
      if(StaticClassWithVariables.AllActiveObjects.ContainsKey(closestObj) && MyWeapon.RangeOfFire>distance) {
         returnedGameObjectToFire=closestObj;
        if( StaticClassWithVariables.AllActiveObjects[closestObj].MySide!=MySide) return true;
      }
      return false;

   }

   public void MoveToPosition(Vector3 _TargetPosition,bool finaly) {
      float fi=0;

      if(mainMoveAim!=null) {
         // Reaching the main aim under a move order clears the order to none.
         if((transform.position-mainMoveAim.transform.position).magnitude<minDistancetoAim && MyOrder==OrderTypes.move)
            MyOrder=OrderTypes.none;
      }

      float nearestDist=finaly? closeDistanceToTarget:0.5f;
      if((transform.position-_TargetPosition).magnitude<nearestDist) return;
      // When chasing the fire target, the hull stops at minDistanceToAttackedEnemyTarget instead
      // of ramming it.
      if(MoveAim==FireAim) if((transform.position-FireAim.transform.position).magnitude<minDistanceToAttackedEnemyTarget) return;
      Vector3 TargetDirection;
      TargetDirection=_TargetPosition-transform.position;
      // Steering is skipped when the point is within two frames of travel, about 0.053 units at 60
      // fps, which keeps the heading from jittering.
      if(TargetDirection.magnitude>ForwardSpeed*Time.deltaTime*2) {
          Quaternion rotation=Quaternion.LookRotation(TargetDirection)*Quaternion.Inverse(transform.rotation)*Quaternion.Euler(0,-90,0);
       fi=rotation.eulerAngles.y>180f? rotation.eulerAngles.y-360 :rotation.eulerAngles.y;
      if(fi>5f) Rotate(1);
      if(fi<-5f) Rotate(-1);
      }

      // The hull turns when the error exceeds 5 degrees and drives when it is under 10. At 7
      // degrees it does both, and at 40 degrees it only turns in place.
      if(Mathf.Abs(fi)<10) if((transform.position-_TargetPosition).magnitude>nearestDist) Move(1);

   }

   public Vector3 SearchNextWaypoint_old() {
      if(_currentMovePath==null) return transform.position;
      if(currentWaypoint>=_currentMovePath.vectorPath.Count) return transform.position;
      if(MoveAim==null) return transform.position;
      Vector3 tempForNextPosition;
      while(true) {
      tempForNextPosition=_currentMovePath.vectorPath[currentWaypoint];
      // Waypoints before the last count as reached within 2 units, and the last one within
      // minDistancetoAim. Each reached point also needs a free route to it.
      float minDit=currentWaypoint<(_currentMovePath.vectorPath.Count-1)? 2f :minDistancetoAim;
      if((Vector3.Distance(tempForNextPosition,transform.position)<minDit) && StaticServiceClass.CheckFreeRoute(gameObject,transform.position,tempForNextPosition,0f)) {
         currentWaypoint++;
         if(currentWaypoint>=_currentMovePath.vectorPath.Count) break;// нельзя выйти за пределы количества маршевых точек
      }
      else break;}



      // When every waypoint is passed, this returns the last one.
      return tempForNextPosition;

   }

   public override void SeekNearsetTargetToMove() {
      ICollection<GameObject> AllAziveObjects;
      AllAziveObjects=StaticClassWithVariables.AllActiveObjects.Keys;

      _timerToSeekNearestTargetToMove+=Time.deltaTime;
      // The timer resets only after the order checks pass. Under follow, assist or hold it keeps
      // growing, so the search runs at once after the order changes.
      if(_timerToSeekNearestTargetToMove<1f) return;

      // A move target other than the main aim is already a chased enemy and is kept.
      if(MoveAim!=null && MoveAim!=mainMoveAim)
      return;
      if(MyOrder==OrderTypes.follow || MyOrder==OrderTypes.assist) return;  // в этих 2 случаях ищем цель для стрельбы по покрайней мере..
      if(MyOrder==OrderTypes.hold) return;      //в остальных - вообще не ищем врагов

      _timerToSeekNearestTargetToMove=0;

      GameObject TargetGameObject=null;
      float nearestTargetDist=1000f;
      foreach(GameObject key in AllAziveObjects) {
         if(gameObject==key) continue;
         if(MySide==StaticClassWithVariables.AllActiveObjects[key].MySide) continue;
         if(StaticClassWithVariables.AllActiveObjects[key].MySide==ObjSide.Civilian) continue;
         if(BadMoveAim!=null && key==BadMoveAim.gameObject) continue;

         float dist=(gameObject.transform.position-StaticClassWithVariables.AllActiveObjects[key].transform.position).magnitude;
         float MyDist=SensorRange;
         // Only non-civilian enemies within SensorRange (29) that pass IsPriorityTarget are
         // counted. The 1000 start value never limits the search.
         if(dist>MyDist) continue;
         if(IsPriorityTarget(key))
            if(nearestTargetDist>dist) {
               nearestTargetDist=dist;
               TargetGameObject=key;
            }
      }


      // If no enemy qualifies, MoveAim is cleared even when it held the main aim.
      if(TargetGameObject!=null) MoveAim=TargetGameObject.transform; else MoveAim=null;

   }


   public override void SetOrder(OrderTypes newOrder) {
      MyOrder=newOrder;
      if(newOrder==OrderTypes.defend) {
         MainInterfaceScript.instance.PrintMessage("Ok, Ill defend here",transform.position,2f);
         // The current position is copied into the helper transform, so the unit returns here
         // after chasing enemies.
         savedTransform.position=new Vector3(transform.position.x,transform.position.y,transform.position.z);
         mainMoveAim=savedTransform;
         MoveAim=mainMoveAim;
         // A value of 99 makes the next timed path and target checks run on the next frame.
         _PathFindDeltatime=99;
         _timerToSeekNearestTargetToMove=99;
         _currentMovePath=null;
      }
      if(newOrder==OrderTypes.assist) {
         MainInterfaceScript.instance.PrintMessage("Ok, Ill assist You",transform.position,2f);
         mainMoveAim=GameObject.Find("MainBattleTank").transform;
         MoveAim=null;
         _PathFindDeltatime=99;
      }
      if(newOrder==OrderTypes.follow) {
         MainInterfaceScript.instance.PrintMessage("Ok, Ill follow You",transform.position,2f);
         mainMoveAim=GameObject.Find("MainBattleTank").transform;
         MoveAim=null;
         _PathFindDeltatime=99;
      }
      if(newOrder==OrderTypes.hold) {
         MainInterfaceScript.instance.PrintMessage("Ok, I won't move from here",transform.position,2f);
         mainMoveAim=null;
         MoveAim=null;
         _PathFindDeltatime=99;
         _timerToSeekNearestTargetToMove=99;
         _currentMovePath=null;
      }
      if(newOrder==OrderTypes.none) {
         _timerToSeekNearestTargetToMove=99;
         MainInterfaceScript.instance.PrintMessage("ready to get orders",transform.position,2f);
      }

   }

   public override void ForceUpdateGraphs() {
      // 100 is over the 1 second threshold, so the next Update runs a fresh target search.
      _timerToSeekNearestTargetToMove=100;
      searchNextWayPointTimer=0;
   }


   protected override void OnEnable()
   {
		 base.OnEnable();
   }

   protected override void OnDisable()
   {
		base.OnDisable();		
   }

   void OnDestroy()
   {	
   	// savedTransform is a separate, unparented scene object created in Start, so it is destroyed
   	// here with the vehicle.
   	if(savedTransform!=null) Destroy(savedTransform.gameObject);
   }
   
}
