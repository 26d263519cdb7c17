using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The MRL's weapon: fires rockets (WeaponPrefabs[6], with Rocket) that burst with splash damage.
/// </summary>
public class RocketLauncher : Weapon {

	void Start () {
		_type=WeaponType.RocketLauncher;
	}

	void Update () {
		timerToReload+=Time.deltaTime;
		timerToScanObst+=Time.deltaTime;
	}

	public override void Shoot (Ray rayPoint, GameObject Target, GameObject shooter)
	{
		timerToReload=0f;
		// The rocket flies along its forward axis.
		GameObject rocket=Instantiate(MainResContainer.instance.WeaponPrefabs[6],rayPoint.GetPoint(1.0f),Quaternion.LookRotation(rayPoint.direction)) as GameObject;
		Rocket rocketScript=rocket.GetComponent<Rocket>();
		rocketScript.wScript=this;
		rocketScript.mySide=returnMySide();
	}

	/// <summary>
	/// Called by the rocket where it hits: every enemy object within 1.5 takes half-to-full damage;
	/// a kill credits experience as Cannon does.
	/// </summary>
	public override void OnObjectsByWeaponHit(Vector3 point)
	{
		GameObject tempPr=Instantiate(MainResContainer.instance.WeaponPrefabs[5],point,Quaternion.identity) as GameObject;
		ObjSide mySide=returnMySide();
		List<GameObject> objsHitted=new List<GameObject>();
		foreach(Collider t in Physics.OverlapSphere(point,1.5f))
		{
			GameObject tempObj=t.transform.root.gameObject;
			if(objsHitted.Contains(tempObj)) continue;
			objsHitted.Add(tempObj);
			if(!StaticClassWithVariables.AllActiveObjects.ContainsKey(tempObj)) continue;
			if(StaticClassWithVariables.AllActiveObjects[tempObj].MySide==mySide) continue;
			if(StaticClassWithVariables.AllActiveObjects[tempObj].getDamage(Random.Range(Damage/2,Damage)))
			{
				StaticClassWithVariables.AllActiveObjects[gameObject].AddExpPoint(StaticClassWithVariables.AllActiveObjects[tempObj].Mytype);
				UpdatePersonalKillsStatistic();
			}
			gameObject.SendMessage("SetCurrentFireTimerToZero");
		}
		Destroy(tempPr,2);
	}
}
