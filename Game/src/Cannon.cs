/*
 * Cannon weapon: Update advances the reload and obstacle-scan timers that the owner's CanShoot
 * checks. Shoot resets reload, spawns a muzzle effect parented to the shooter, and launches a
 * projectile holding a reference back to this weapon. On impact the projectile calls
 * OnObjectsByWeaponHit, which damages the first hit object's registered root and awards experience
 * when getDamage returns true.
 */
using UnityEngine;

public class Cannon : Weapon {

	// Use this for initialization
	void Start () {
		_type=WeaponType.Cannon;
	}
	
	// Update is called once per frame
	void Update () {
	timerToReload+=Time.deltaTime;
	timerToScanObst+=Time.deltaTime;
	}
	
	public override void Shoot (Ray rayPoint, GameObject Target,GameObject shooter)
	{
		timerToReload=0f;//обнулим время на перезарядку
		Quaternion newAngle = Quaternion.LookRotation( rayPoint.direction );
		GameObject tempPr=Instantiate(MainResContainer.instance.WeaponPrefabs[0],rayPoint.GetPoint(1.5f),newAngle) as GameObject;
		tempPr.transform.parent=shooter.transform;
		Destroy(tempPr,4);
		// The extra 90° about X turns the projectile's local up onto the aim direction, since
		// CannonBulletScript moves it along transform.up.
		GameObject tempPrB=Instantiate(MainResContainer.instance.WeaponPrefabs[1],rayPoint.GetPoint(1.0f),newAngle*Quaternion.Euler(90,0,0)) as GameObject;
		tempPrB.GetComponent<CannonBulletScript>().wScript=this;
	}
	public override void OnObjectsByWeaponHit(GameObject[] _obs,Vector3 point)
	{
		GameObject tempPr=Instantiate(MainResContainer.instance.WeaponPrefabs[2],point,Quaternion.identity) as GameObject;
		if(_obs.Length>0){
			// Root is used so compound colliders resolve to one registered object.
			GameObject tempObj=_obs[0].transform.root.gameObject;
			if(StaticClassWithVariables.AllActiveObjects.ContainsKey(tempObj))
			{
				if(StaticClassWithVariables.AllActiveObjects[tempObj].getDamage(Random.Range(Damage/2,Damage))) 
				{	
					StaticClassWithVariables.AllActiveObjects[gameObject].AddExpPoint(StaticClassWithVariables.AllActiveObjects[tempObj].Mytype);
					UpdatePersonalKillsStatistic();
				}	
				if(gameObject!=null )gameObject.SendMessage("SetCurrentFireTimerToZero");
			}
		}
		Destroy(tempPr,2);
	}
}
