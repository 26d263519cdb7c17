using UnityEngine;

/// <summary>
/// Base of a unit's weapon; it sits on the unit's root object. The unit reads its timers, rate and
/// range to decide when to fire.
/// </summary>
public class Weapon : MonoBehaviour {
	public WeaponType _type;

	public float timerToReload;
	public float timerToScanObst;

	public float RateOfFire;
	public float RangeOfFire;
	public float bulletSpeed;
	public float Damage;

	public virtual void Shoot(Ray rayPoint, GameObject Target, GameObject shooter)
	{
	}

	//a shell hit these objects at the point
	public virtual void OnObjectsByWeaponHit(GameObject[] _obs, Vector3 point)
	{
	}

	//a rocket exploded at the point
	public virtual void OnObjectsByWeaponHit(Vector3 point)
	{
	}

	public ObjSide returnMySide()
	{
		return transform.root.GetComponent<AllActiveObjectsScript>().MySide;
	}

	//a kill made by the main tank counts as the player's own
	public void UpdatePersonalKillsStatistic()
	{
		if(StaticClassWithVariables.MainTankScript != null && StaticClassWithVariables.MainTankScript.gameObject == gameObject)
			StaticClassWithVariables.statistic.personalKills++;
	}
}
