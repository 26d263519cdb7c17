/*
 * Base component for every unit and building in battle. While enabled it registers itself in the
 * shared StaticClassWithVariables.AllActiveObjects map, and it holds side, type, order, health and
 * armor. getDamage subtracts armor scaled by side skills and calls imDestroyed once health reaches
 * zero. imDestroyed spawns debris and a scaled fire or hole, updates statistics and command
 * points, and may end the game. Repair spends a repair key and runs RepairCoroutine, while the
 * amIRepairing flag blocks a second repair; order, graph and experience methods are hooks for
 * subclasses.
 */
using UnityEngine;
using System.Collections;

public class AllActiveObjectsScript : MonoBehaviour 
{
	public ObjSide MySide;
	public ActiveObjType Mytype;
	public OrderTypes MyOrder;
	
	public float Health;
	public float MaxHealth;
	
	protected bool iWillBeDestroyed = false;
	/// <summary>
	/// True while RepairCoroutine runs; Repair returns early and AmIActive reports false during
	/// that time.
	/// </summary>
	protected bool amIRepairing = false;
	
	public float Armor;
	
	public Transform MoveAim;
	public Transform FireAim;
	public Transform mainMoveAim;
	
	public AudioClip onFireAC, onDestroyAC;
	
	public int expPoint;
	public int level = 1;
	public int maxExpPoint = 20;
	
	/// <summary>
	/// These hooks do nothing here and subclasses override them. GetOrder returns the stored
	/// MyOrder, but SetOrder does not store the new value in this base class.
	/// </summary>
	public virtual void SetOrder(OrderTypes newOrder){}
	public virtual OrderTypes GetOrder(){ return MyOrder;}
	public virtual void ForceUpdateGraphs(){}
	public virtual void AddExpPoint(ActiveObjType _type){}
	
	protected bool AmIActive()
	{
		return !amIRepairing;
	}

	/// <summary>
	/// Keying by this GameObject lets other scripts, such as BuildingDestroying, look up the
	/// component from a GameObject. OnDisable removes the entry, so disabled or destroyed objects
	/// drop out of the map.
	/// </summary>
	protected virtual void OnEnable()
	{
		StaticClassWithVariables.AllActiveObjects.Add(gameObject, this);
	}
	
	protected virtual void OnDisable()
	{
		StaticClassWithVariables.AllActiveObjects.Remove(gameObject);
	}
	
	/// <summary>
	/// Fills onDestroyAC and onFireAC from MainResContainer.instance.sounds by type, only where the
	/// inspector left them empty. Types with no case keep a null clip, for example APC for destroy
	/// or Civilian for fire.
	/// </summary>
	public virtual void Initialization()
	{
		if(onDestroyAC == null)
		{
		switch(Mytype)
		{
			case ActiveObjType.Civilian:
				onDestroyAC = MainResContainer.instance.sounds[0];
				break;
			case ActiveObjType.CannonTurret:
			case ActiveObjType.RocketTurret:
			case ActiveObjType.ResourceBuilding:
			case ActiveObjType.Factory:
				onDestroyAC = MainResContainer.instance.sounds[1];
				break;
			case ActiveObjType.Fort:
				onDestroyAC = MainResContainer.instance.sounds[2];
				break;
			case ActiveObjType.Tank:
			case ActiveObjType.MRL:
				onDestroyAC = MainResContainer.instance.sounds[3];
				break;
		}
		}

		if(onFireAC == null)
		{
		switch(Mytype)
		{
			case ActiveObjType.Tank:
			case ActiveObjType.CannonTurret:
				onFireAC = MainResContainer.instance.sounds[4];
				break;
			case ActiveObjType.MRL:
			case ActiveObjType.RocketTurret:
				onFireAC = MainResContainer.instance.sounds[5];
				break;
		}
		}
	}

	public virtual void imDestroyed()
	{
		GameObject build_fire;

		// k scales the fire or hole effect: 1 for unlisted types, 2 for Tank and MRL, 4 for
		// turrets, 6 for refinery and factory, 8 for Fort.
		float k = 1.0f;
		switch(Mytype)
		{
			case ActiveObjType.CannonTurret:
				k = 4.0f;
				break;
			case ActiveObjType.RocketTurret:
				k = 4.0f;
				break;
			case ActiveObjType.Fort:
				k = 8.0f;
				// Fort destruction ends the game
				if(MySide == ObjSide.Blue)
					MainDoScript.instance.EndGame(Winner.red); 
				if(MySide == ObjSide.Red)
					MainDoScript.instance.EndGame(Winner.blue);
				break;
			case ActiveObjType.Tank:
				k = 2.0f;
				break;
			case ActiveObjType.MRL:
				k = 2.0f;
				break;
			case ActiveObjType.ResourceBuilding:
				k = 6.0f;
				break;
			case ActiveObjType.Factory:
				k = 6.0f;
				break;
		}

		int p = 2;			// dead fire pref num

		build_fire = MainResContainer.instance.EnvPrefabs[p];

		float r = Random.Range(0f, 360f);

		Vector3 pos; Quaternion rot;
		// Places the effects on the terrain under the object, using the terrain contact point and
		// surface rotation.
		StaticServiceClass.returnContactPointAndNormalWithTerrain(gameObject.transform.position, out pos, out rot);

		GameObject debris
			= (GameObject)GameObject.Instantiate(MainResContainer.instance.EnvPrefabs[3],
		                                     pos, Quaternion.Euler(-90f,0f,0f));
		// The debris removes itself after 25 seconds.
		GameObject.Destroy(debris, 25);

		// The effect sits 0.05 above the contact point, is flipped 180 degrees about x relative to
		// the terrain rotation, and is then spun by r and scaled by k.
		GameObject HoleOrFire 
			= (GameObject)GameObject.Instantiate(build_fire,
		                                     pos+Vector3.up*0.05f, rot*Quaternion.Euler(180f,0,0));

		HoleOrFire.transform.Rotate(new Vector3(0,0,r));
		HoleOrFire.transform.localScale *= k;

		StaticServiceClass.ManageHoles(HoleOrFire);
		// A Red tank or MRL counts as tanksKilled; a tank or MRL of any other side counts as
		// tanksLost.
		if(Mytype == ActiveObjType.Tank || Mytype == ActiveObjType.MRL)
		{
			if(MySide == ObjSide.Red) StaticClassWithVariables.statistic.tanksKilled ++;
			else StaticClassWithVariables.statistic.tanksLost ++;
		}

		if(Mytype == ActiveObjType.Factory || Mytype == ActiveObjType.ResourceBuilding ||
		   Mytype == ActiveObjType.CannonTurret || Mytype == ActiveObjType.RocketTurret)
		{
			if(MySide == ObjSide.Red) StaticClassWithVariables.statistic.buildingsDestroyed ++;
			else StaticClassWithVariables.statistic.buildingsLost ++;
		}

		// An object named MainBattleTank ends the game with Red winning, whatever its side or
		// type.
		if(name == "MainBattleTank")
		{
			MainDoScript.instance.EndGame(Winner.red);
		}

		AudioManager.Play(onDestroyAC, transform);

		// Only turrets, forts, resource buildings and factories shake the camera; units do not.
		switch(Mytype)
		{
			case ActiveObjType.CannonTurret:
				StaticServiceClass.ShakeCamera();
			break;
			case ActiveObjType.RocketTurret:
				StaticServiceClass.ShakeCamera();
			break;
			case ActiveObjType.Fort:
				StaticServiceClass.ShakeCamera();
			break;
			case ActiveObjType.ResourceBuilding:
				StaticServiceClass.ShakeCamera();
			break;
			case ActiveObjType.Factory:
				StaticServiceClass.ShakeCamera();
			break;
		}

		// Destroyed Red objects award command points: 1 per Tank, APC or MRL, 2 per turret, and 3
		// per fort, resource building or factory.
		if(MySide == ObjSide.Red)
		{
			switch(Mytype)
			{
			case ActiveObjType.Tank:
				StaticClassWithVariables.CPFromScene += 1;
				break;
			case ActiveObjType.APC:
				StaticClassWithVariables.CPFromScene += 1;
				break;
			case ActiveObjType.MRL:
				StaticClassWithVariables.CPFromScene += 1;
				break;
			case ActiveObjType.CannonTurret:
				StaticClassWithVariables.CPFromScene += 2;
				break;
			case ActiveObjType.RocketTurret:
				StaticClassWithVariables.CPFromScene += 2;
				break;
			case ActiveObjType.Fort:
				StaticClassWithVariables.CPFromScene += 3;
				break;
			case ActiveObjType.ResourceBuilding:
				StaticClassWithVariables.CPFromScene += 3;
				break;
			case ActiveObjType.Factory:
				StaticClassWithVariables.CPFromScene += 3;
				break;
			}
		}
	}
	
	/// <summary>
	/// Does nothing if a repair is running, no repair keys remain or health is full. Otherwise it
	/// uses exactly one key before starting the coroutine.
	/// </summary>
	public void Repair()
	{
		if(amIRepairing) return;
		
		if(StaticClassWithVariables.repairKeysCount > 0 && Health < MaxHealth)
		{
			StaticClassWithVariables.repairKeysCount--;
			StartCoroutine(RepairCoroutine());
		}
	}
	
	public IEnumerator RepairCoroutine()
	{
		string messStr = string.Empty;
		// The target is the smaller of one repair's worth and the missing health. For example,
		// Health 70, MaxHealth 100 and 50 repair points give 30.
		float neededRepairPoints = (Health+StaticClassWithVariables.getRepairPoints() < MaxHealth)?
			StaticClassWithVariables.getRepairPoints() : (MaxHealth-Health);
		float wastedRepairPoints = 0;

		// The progress label starts empty and is destroyed after 8 seconds at the latest.
		GameObject messageGo = MainInterfaceScript.instance.PrintMessage(messStr, transform.position, Color.green, 0);
		GameObject.Destroy(messageGo, 8);

		amIRepairing = true;

		// Each 0.1 s step adds one fiftieth of the repair points. With 50 points and 30 needed,
		// each step adds 1, so the loop runs 30 steps, about 3 s. The last step can overshoot, and
		// the clamp below trims it.
		while(wastedRepairPoints < neededRepairPoints)
		{

			// The percentage shows progress through this repair, not the share of total health.
			messStr = ((int)(wastedRepairPoints*100f/neededRepairPoints)).ToString() + " %";
			messageGo.GetComponent<TextMesh>().text = messStr;

			Health += StaticClassWithVariables.getRepairPoints()/50;
			wastedRepairPoints += StaticClassWithVariables.getRepairPoints()/50;

			yield return new WaitForSeconds(0.1f);
		}

		GameObject.Destroy(messageGo, 0.1f);

		if(Health >=MaxHealth) Health = MaxHealth;

		MainInterfaceScript.instance.PrintFlyingMessage("repaired!",
		                   transform.position, Color.green, 2);
		amIRepairing = false;
	}

	/// <summary>
	/// Returns true when this hit destroys the object. The floating "-n" label shows the incoming
	/// damage rounded, not the amount left after armor, and it is skipped on a destroying hit.
	/// </summary>
	public virtual bool getDamage(float _damage)
	{
		float _amplifyer = 1;
		
		// Blue armor is boosted by multiplying by the armor skill effect; Red armor is lowered by
		// dividing by the fire power skill effect.
		if(MySide == ObjSide.Blue) _amplifyer = StaticServiceClass.getSkillsEffect(SkillsID.ArmorQuality);
		if(MySide == ObjSide.Red) _amplifyer = 1/StaticServiceClass.getSkillsEffect(SkillsID.FirePower);
		
		
		// For example, 20 damage against 5 armor with a Blue ArmorQuality effect of 1.5 gives 20 -
		// 7.5 = 12.5. A Red target with a FirePower effect of 2 has its armor halved to 2.5,
		// giving 17.5.
		float _resultDamage = _damage - Armor*_amplifyer;
		
		// A hit that armor fully absorbs still deals 1 damage.
		if(_resultDamage <= 0){ _resultDamage = 1;}
		
		Health -= _resultDamage;

		if(Health <= 0)
		{
			imDestroyed();
			return true;
		}
		
		MainInterfaceScript.instance.PrintFlyingMessage("-" + Mathf.RoundToInt(_damage).ToString(),
		                   transform.position, Color.red, 2);
		
		return false;
	}

	/// <summary>
	/// By default GetOut does nothing and CanGetOut always allows it; subclasses can override both.
	/// </summary>
	public virtual void GetOut()
	{

	}
	
	public virtual bool CanGetOut()
	{
		return true;
	}
}
