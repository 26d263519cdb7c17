/*
 * Provides the shared behaviour of armed units: subclasses call BaseUpdate each frame, which
 * periodically re-picks FireAim and MoveAim, checks whether the unit has rolled over, and times
 * out aims held too long into temporary "bad" aims that target search skips. Movement runs in two
 * parts: UpdateGraphsAndRescanPath asks the Seeker for a path every one to two seconds, and
 * CallBackEndOfPathFinding stores the result and resets the waypoint index. SearchNextWaypoint
 * then walks that index along the path and returns the point to steer toward. The class also
 * handles experience and level-up, destruction, and sending the unit out to a ground point away
 * from the main tank.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ArmedActiveObject : AllActiveObjectsScript {
    /// <summary>
    /// GetOut reuses this transform as mainMoveAim and moves it to the chosen ground point.
    /// </summary>
    protected Transform savedTransform;
    public float zoffs;

    /// <summary>
    /// Seconds since the last path request; a new request starts once this passes a random one to
    /// two second threshold.
    /// </summary>
    protected float _PathFindDeltatime = 0;
    public Seeker SeekerClass;

    /// <summary>
    /// Null when the unit is within minDistancetoAim of MoveAim, and SearchNextWaypoint then
    /// returns the unit's own position.
    /// </summary>
    protected Pathfinding.Path _currentMovePath;
    protected bool needToPlayStartAni;
    protected bool ImMoving;
    private GameObject _mainBattleTank;
    public Vector3 CurrentMoveAimPosition;
    /// <summary>
    /// Index into _currentMovePath.vectorPath; reset to 0 for each new path and advanced only by
    /// SearchNextWaypoint.
    /// </summary>
    protected int currentWaypoint = 0;
    public GameObject BadFireAim;
    public GameObject BadMoveAim;
    /// <summary>
    /// Countdown before BadFireAim is cleared; CheckFireTargetTimer sets it to 0.4 *
    /// MaxFireAimTime, which is 6 s with the default of 15.
    /// </summary>
    protected float BadFireAimTimer;
    protected float BadMoveAimTimer;
    /// <summary>
    /// SearchNextWaypoint re-evaluates waypoints only once this reaches 0.5 s;
    /// ForceSearchNextWaypoint sets it to 10 to force the next call to re-evaluate.
    /// </summary>
    protected float searchNextWayPointTimer;
    private float currentFireAimTime = 0;
    private float currentMoveAimTime = 0;
    protected float MaxFireAimTime = 15;
    protected float maxMoveAimTime = 25;

    /// <summary>
    /// Radius at which the path is dropped in UpdateGraphsAndRescanPath and the final waypoint
    /// counts as reached.
    /// </summary>
    public float minDistancetoAim = 8.0f;
    public float closeDistanceToTarget;
    protected float SensorRange = 24;
    public float tmpDist = 0.5f;


    //attack with target
    public float minDistanceToAttackedEnemyTarget;
    /// <summary>
    /// Accumulates until it beats a random 0.8–1.4 s draw, which triggers target re-selection in
    /// BaseUpdate.
    /// </summary>
    private float _deltaTimeToSeekEnemyMoveDestroy = 0;
    public Weapon MyWeapon;
    protected GameObject firingPoint;

    public ArmedActiveObject() {
    }

    /// <summary>
    /// Lowering the centre of mass one unit below the origin makes the rigid body harder to tip
    /// over.
    /// </summary>
    protected void BaseStart() {
        MoveAim = null;
        if (rigidbody != null) {
            rigidbody.centerOfMass = new Vector3(0, -1, 0);
        }
    }

    //Unity Functions
    private void Update() {

    }

    protected virtual void Move(int _direction = 0) {

    }

    protected virtual void OnMove() {
    }

    /// <summary>
    /// Passing false skips every step, including the rollover check and all aim timers.
    /// </summary>
    protected void BaseUpdate(bool whoIs = true) {
        if (!whoIs) { return; }

        // Restores the standing move goal after a timeout or a re-selection has cleared MoveAim.
        if (MoveAim == null && mainMoveAim != null) {
            MoveAim = mainMoveAim;
        }

        _deltaTimeToSeekEnemyMoveDestroy += Time.deltaTime;
        // A new random threshold is drawn on every frame, so the re-selection interval varies
        // instead of being fixed.
        if (_deltaTimeToSeekEnemyMoveDestroy > UnityEngine.Random.Range(0.8f, 1.4f)) {
            // Assisting units take the main tank's FireAim as both fire and move aim; without one
            // they pick their own target and return to mainMoveAim.
            if (MyOrder == OrderTypes.assist) {
                Transform priorityTarget = StaticClassWithVariables.MainTankScript.FireAim;
                if (priorityTarget == null) {
                    FireAim = SeekNearestTargetToDestroy();
                    MoveAim = mainMoveAim;
                } else {
                    MoveAim = priorityTarget;
                    FireAim = priorityTarget;
                }
            } else {
                FireAim = SeekNearestTargetToDestroy();
                // Defending units also drive toward the target they found; other orders leave
                // MoveAim unchanged.
                if (FireAim != null && MyOrder == OrderTypes.defend) {
                    MoveAim = FireAim;
                }
            }
            _deltaTimeToSeekEnemyMoveDestroy = 0;
        }

        CheckMyRotation();

        DecreaseAllBadTargetsTimer();
        CheckMoveTargetTimer();
        CheckFireTargetTimer();
    }

    /// <summary>
    /// Pitch is mapped to -180..180 (350 becomes -10); past 18 degrees the x component of the
    /// angular velocity is zeroed.
    /// </summary>
    private void CorrectAngularVelocity() {
        float x = transform.rotation.eulerAngles.x;
        x = (x > 180) ? x - 360 : x;
        if (Mathf.Abs(x) > 18) {
            Debug.Log(transform.rotation.eulerAngles);
            Vector3 vect = rigidbody.angularVelocity;
            rigidbody.angularVelocity = new Vector3(0, vect.y, vect.z);
        }
    }

    /// <summary>
    /// Points per kill: 2 for Tank, APC and MRL, 6 for either turret, 12 for a resource building, 0
    /// otherwise. Level-up happens only while level is at most 1, and it multiplies damage and
    /// MaxHealth by 1.5 and heals fully (MaxHealth 100 becomes 150, and so does Health).
    /// </summary>
    public override void AddExpPoint(ActiveObjType _type) {
        int tmp = 0;
        switch (_type) {
            case ActiveObjType.Tank:
            case ActiveObjType.APC:
            case ActiveObjType.MRL:
                tmp = 2; break;
            case ActiveObjType.CannonTurret:
            case ActiveObjType.RocketTurret:
                tmp = 6; break;
            case ActiveObjType.ResourceBuilding:
                tmp = 12; break;
            default:
                break;
        }

        expPoint += tmp;
        if (level <= 1 && expPoint > maxExpPoint) {
            level++;
            MyWeapon.Damage *= 1.5f;

            MaxHealth *= 1.5f;
            Health = MaxHealth;

            TurnOnStarOnTheTop();
            AudioManager.Play(MainResContainer.instance.sounds[7], transform);
            MainInterfaceScript.instance.PrintFlyingMessage("level Up!", transform.position, Color.green, 2);
        }
    }

    private void TurnOnStarOnTheTop() {
        Debug.Log("turn star On the Top");
        // Loads the "starplane" prefab from Resources and parents it two units above the unit's
        // origin.
        GameObject go = Instantiate(Resources.Load("starplane", typeof(GameObject))) as GameObject;
        go.transform.parent = transform;
        go.transform.localPosition = new Vector3(0, 2, 0);
    }

    /// <summary>
    /// An aim held longer than MaxFireAimTime becomes BadFireAim. Only one bad fire aim is kept, so
    /// a new one replaces the old.
    /// </summary>
    private void CheckFireTargetTimer() {
        if (FireAim == null) {
            currentFireAimTime = 0;
            return;
        };

        currentFireAimTime += Time.deltaTime;
        if (currentFireAimTime > MaxFireAimTime) {
            BadFireAim = FireAim.gameObject;
            BadFireAimTimer = 0.4f * MaxFireAimTime;
            FireAim = null;
            currentFireAimTime = 0;
        }
    }

    private void CheckMoveTargetTimer() {
        if (MoveAim == null) {
            currentMoveAimTime = 0;
            return;
        };

        // The standing move goal never times out; only temporary move aims do.
        if (mainMoveAim == MoveAim) {
            currentMoveAimTime = 0;
            return;
        };


        currentMoveAimTime += Time.deltaTime;
        if (currentMoveAimTime > maxMoveAimTime) {
            // The dropped aim is blacklisted for the full maxMoveAimTime, and on the next frame
            // BaseUpdate falls back to mainMoveAim.
            BadMoveAim = MoveAim.gameObject;
            BadMoveAimTimer = maxMoveAimTime;
            MoveAim = null;
            currentMoveAimTime = 0;
        }
    }

    /// <summary>
    /// Candidates exclude self, the same side, civilians, the current BadFireAim and anything
    /// beyond 110% of weapon range (22 units for range 20). Priority candidates keep the nearest
    /// one. Other candidates keep the weakest one that has a clear line of fire. A priority result
    /// wins over any other.
    /// </summary>
    public virtual Transform SeekNearestTargetToDestroy() {

        ICollection<GameObject> gocoll = StaticClassWithVariables.AllActiveObjects.Keys;

        GameObject targetpriority = null;
        GameObject target = null;
        foreach (GameObject go in gocoll) {
            if (gameObject == go) { continue; }

            if (StaticClassWithVariables.AllActiveObjects.ContainsKey(go)) {
                if (MySide == StaticClassWithVariables.AllActiveObjects[go].MySide || StaticClassWithVariables.AllActiveObjects[go].MySide == ObjSide.Civilian) { continue; }
            }

            //skip target, if too far
            float dist = (gameObject.transform.position - StaticClassWithVariables.AllActiveObjects[go].transform.position).magnitude;
            if (dist > MyWeapon.RangeOfFire * 1.1f) { continue; }

            //skip target, if he is bad
            if (BadFireAim != null) {
                if (BadFireAim == go) { continue; }
            }

            if (IsPriorityTarget(go)) {
                if (targetpriority == null) {
                    targetpriority = go;
                } else {
                    if (IsNewTargetCloser(go, targetpriority)) {
                        targetpriority = go;
                    }
                }
            } else {
                if (target == null) {
                    target = go;
                } else {

                    // The first non-priority candidate is taken without a path check; a later one
                    // replaces it only if it has less health and CheckClearPath succeeds.
                    if (StaticClassWithVariables.AllActiveObjects[go].Health < StaticClassWithVariables.AllActiveObjects[target].Health
                        && CheckClearPath(go)) {
                        target = go;
                    }
                }
            }
        }
        if (targetpriority != null) {
            return targetpriority.transform;
        }
        if (target != null) {
            return target.transform;
        }
        return null;
    }

    /// <summary>
    /// Casts a ray from firingPoint toward the target, up to twice the weapon range, ignoring this
    /// unit's own colliders and allied roots. The nearest remaining root, measured to the root's
    /// position rather than the hit point, must be the target itself. No hits at all gives false.
    /// </summary>
    private bool CheckClearPath(GameObject toGO) {
        Ray _ray = new Ray(firingPoint.transform.position, toGO.transform.position - firingPoint.transform.position);
        RaycastHit[] hits = Physics.RaycastAll(_ray, MyWeapon.RangeOfFire * 2);
        float _range = 1000;
        GameObject _hitGO = null;
        if (hits.Length <= 0) {
            return false;
        }
        foreach (RaycastHit _hit in hits) {
            if (_hit.collider.transform.IsChildOf(transform)) {
                continue;
            }

            GameObject _go = _hit.collider.transform.root.gameObject;
            if (StaticClassWithVariables.AllActiveObjects.ContainsKey(_go) && StaticClassWithVariables.AllActiveObjects[_go].MySide == MySide) {
                continue;
            }

            if ((firingPoint.transform.position - _go.transform.position).magnitude < _range) {
                _range = (firingPoint.transform.position - _go.transform.position).magnitude;
                _hitGO = _go;
            }
        }

        if (_hitGO == null) {
            return false;
        }
        if (_hitGO == toGO) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// As written, every object counts as priority, so target search picks the nearest valid
    /// candidate.
    /// </summary>
    public bool IsPriorityTarget(GameObject _go) {
        return true;
    }

    public virtual void SeekNearsetTargetToMove() {
    }

    public override void imDestroyed() {
        // The flag makes repeated calls no-ops, so the kill is paid and the explosion spawned only
        // once.
        if (iWillBeDestroyed) { return; }

        base.imDestroyed();
        MainDoScript.instance.PayMeMoneyForKill(gameObject);

        iWillBeDestroyed = true;
        // The effect prefab lives 3 s, and the unit itself is removed 0.1 s later.
        GameObject go = Instantiate(MainResContainer.instance.WeaponPrefabs[3], transform.position, Quaternion.identity) as GameObject;
        Destroy(go, 3f);
        Destroy(gameObject, 0.1f);
    }

    /// <summary>
    /// Each bad-aim countdown runs only while its aim is set and clears that aim at zero.
    /// </summary>
    private void DecreaseAllBadTargetsTimer() {
        if (BadFireAim != null) {
            BadFireAimTimer -= Time.deltaTime;
            if (BadFireAimTimer <= 0) {
                BadFireAim = null;
            }
        }
        if (BadMoveAim != null) {
            BadMoveAimTimer -= Time.deltaTime;
            if (BadMoveAimTimer <= 0) {
                BadMoveAim = null;
            }
        }
    }

    private void IncreaseCurrentTargetsTimer() {

    }

    /// <summary>
    /// Roll is mapped to -180..180 (200 becomes -160); anything beyond 135 degrees counts as
    /// overturned and destroys the unit.
    /// </summary>
    protected void CheckMyRotation() {
        float z = transform.rotation.eulerAngles.z;
        z = (z > 180) ? z - 360 : z;
        if (Mathf.Abs(z) > 135) {
            imDestroyed();
        }
    }

    /// <summary>
    /// Resets both the fire and the move hold timers.
    /// </summary>
    public void SetCurrentFireTimerToZero() {
        currentFireAimTime = 0;
        currentMoveAimTime = 0;
    }

    protected void ForceSearchNextWaypoint() {
        searchNextWayPointTimer = 10;
    }

    /// <summary>
    /// Returns the point to steer toward; returning the unit's own position means stop. Between
    /// re-evaluations (under 0.5 s) it returns the current waypoint unchanged.
    /// </summary>
    public Vector3 SearchNextWaypoint() {
        searchNextWayPointTimer += Time.deltaTime;

        if (_currentMovePath == null) { return transform.position; }
        if (_currentMovePath.vectorPath.Count == 0) {
            if (MoveAim == null) {
                return transform.position;
            } else {
                return MoveAim.position;
            }
        }

        if (currentWaypoint >= _currentMovePath.vectorPath.Count) {
            return transform.position;
        }

        // Being within minDistancetoAim of the final waypoint means the path is finished.
        if (Vector3.Distance(_currentMovePath.vectorPath[currentWaypoint], transform.position) < minDistancetoAim && currentWaypoint >= _currentMovePath.vectorPath.Count - 1) {
            return transform.position;
        }

        if (MoveAim == null) {
            return transform.position;
        }

        // Within 2.5 units of MoveAim, the unit steers at the aim directly instead of the path.
        if (Vector3.Distance(MoveAim.position, transform.position) < 2.5f) {
            return MoveAim.position;
        }


        if (searchNextWayPointTimer < 0.5f) {
            return _currentMovePath.vectorPath[currentWaypoint];
        }
        searchNextWayPointTimer = 0;

        Vector3 tmpTargetWaypoint;

        // Skips waypoints within 4 units when the route to the next one is clear, or within 0.5
        // units regardless. For example, 3 units from waypoint 0 with a clear route gives index 1,
        // and if waypoint 1 is 10 units away the loop stops there.
        while (true) {
            tmpTargetWaypoint = _currentMovePath.vectorPath[currentWaypoint];


            if (currentWaypoint >= _currentMovePath.vectorPath.Count - 1) {
                break;
            }

            Vector3 nextWaypoint = _currentMovePath.vectorPath[currentWaypoint + 1];

            // Inside the loop the index is always below the last, so this threshold evaluates to
            // 4.
            float tmpDistanceToWaypoint = (currentWaypoint < _currentMovePath.vectorPath.Count - 1) ? 4 : minDistancetoAim;
            bool routeIsClear = StaticServiceClass.CheckFreeRoute(gameObject, transform.position, nextWaypoint);
            if ((Vector3.Distance(tmpTargetWaypoint, transform.position) < tmpDistanceToWaypoint) && routeIsClear) {
                currentWaypoint++;
                if (currentWaypoint >= _currentMovePath.vectorPath.Count) {
                    break;
                }
            } else if (Vector3.Distance(tmpTargetWaypoint, transform.position) < 0.5f) {
                currentWaypoint++;
                if (currentWaypoint >= _currentMovePath.vectorPath.Count) {
                    break;
                }
            } else {
                break;
            }

        }

        // A waypoint closer than 0.7 units is passed unless it is the last one.
        if (currentWaypoint < _currentMovePath.vectorPath.Count - 1 && Vector3.Distance(_currentMovePath.vectorPath[currentWaypoint], transform.position) < 0.7f) {
            currentWaypoint++;
            tmpTargetWaypoint = _currentMovePath.vectorPath[currentWaypoint];
        }


        return tmpTargetWaypoint;
    }

    /// <summary>
    /// The timer keeps accumulating while the pathfinder is busy, so a request fires as soon as it
    /// frees up.
    /// </summary>
    protected void UpdateGraphsAndRescanPath() {
        _PathFindDeltatime += Time.deltaTime;

        //Jeśli trwa Pathfinding - poczekaj z rozpoczęciem następnego - ma to sens
        if (PathFindInterface.instance.UpdateBusyFlag || MoveAim == null) { return; }

        if (Vector3.Distance(MoveAim.transform.position, transform.position) < minDistancetoAim) {
            _currentMovePath = null;
            _PathFindDeltatime = 0;
            return;
        }

        // The request also rescans obstacles around this object.
        if (_PathFindDeltatime > 1 + UnityEngine.Random.Range(0, 1.0f)) {
            SeekerClass.StartPath(transform.position, MoveAim.position, CallBackEndOfPathFinding);
            PathFindInterface.instance.ActiveObstacleRescan(gameObject);
            _PathFindDeltatime = 0;
        }
    }

    /// <summary>
    /// A new path restarts from its first waypoint and forces SearchNextWaypoint to re-evaluate on
    /// its next call.
    /// </summary>
    private void CallBackEndOfPathFinding(Pathfinding.Path p) {
        _currentMovePath = p;
        currentWaypoint = 0;
        ForceSearchNextWaypoint();
    }

    /// <summary>
    /// Uses strict comparison, so on a tie the earlier candidate is kept.
    /// </summary>
    private bool IsNewTargetCloser(GameObject _gameobjecttmp, GameObject priorityTarget) {
        float distancetmp = Vector3.Distance(transform.position, _gameobjecttmp.transform.position);
        float distanceToPrioFound = Vector3.Distance(transform.position, priorityTarget.transform.position);

        if (distancetmp < distanceToPrioFound) { return true; }
        return false;
    }

    public override void GetOut() {
        GameObject mainTank = GameObject.Find("MainBattleTank");

        // Targets a point 8 units from the unit, on the side facing away from the main tank; if
        // the terrain query finds no contact, nothing changes.
        Vector3 pointToMove = (transform.position - mainTank.transform.position).normalized * 8;
        Vector3 hitPoint = Vector3.zero;
        Quaternion hitRotation = Quaternion.identity;
        if (!StaticServiceClass.returnContactPointAndNormalWithTerrain(transform.position + pointToMove, out hitPoint, out hitRotation)) {
            return;
        }
        if (mainMoveAim == null) { mainMoveAim = savedTransform; }

        mainMoveAim = savedTransform;
        mainMoveAim.transform.position = hitPoint;
        MoveAim = mainMoveAim;
        // Clears the current order after redirecting the move goal.
        SetOrder(OrderTypes.none);
    }
    /// <summary>
    /// The main tank lookup is cached after the first call; the unit can get out only within 10
    /// units of it.
    /// </summary>
    public override bool CanGetOut() {
        if (_mainBattleTank == null) { _mainBattleTank = GameObject.Find("MainBattleTank"); }
        if ((transform.position - _mainBattleTank.transform.position).magnitude > 10) { return false; }
        return true;
    }
}
