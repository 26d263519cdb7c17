/*
 * Queues unit orders and builds them one at a time on a timer. Each build spends enemy money and
 * spawns a tank at free space near the "factorypullpoint" child, then hands the tank to the
 * production callback. Update also spins a decoration and shows three fire effects as health
 * drops.
 */
using UnityEngine;
using System.Collections.Generic;



public class Factory : AllActiveObjectsScript 
{
	
	public GameObject detail1;
	public GameObject bornpoint;
	private float buildTimer=0;
	
	public GameObject[] fire=new GameObject[3];
	
	
	public GameObject[] goTechnicPrefab=new GameObject[2];
	public List<ActiveObjType> ordersQueue=new List<ActiveObjType>();
	
	public delegate void CallbackWhenTechnicExemplairProduced(GameObject _go);
	/// <summary>
	/// Starts as a logging no-op, so ExecuteOrder has something to call before any listener is
	/// assigned.
	/// </summary>
	public CallbackWhenTechnicExemplairProduced CallbackWhenTechnicExemplairProducedEx=new CallbackWhenTechnicExemplairProduced(emptyMethod);
	
	private float bulidingTime=5;
	private static void emptyMethod(GameObject _go)
	{
		Debug.Log("EmptyMethod");
		return;
	}
	
	private float returnBuildingTime()
	{
		return bulidingTime;
	}
	
	public void SetBuildingTime(float _time)
	{
		bulidingTime=_time;
	}
	
	private void Start()
	{
		Initialization();
	}
	
	
	private void Update()
	{
		detail1.transform.Rotate(new Vector3(0,180,0)*Time.deltaTime);
		
		ExecuteOrder();
		checkHealthForFire();
	}
	
	
	
	public override void imDestroyed()
	{
		if(iWillBeDestroyed)return;
	
		base.imDestroyed();
		MainDoScript.instance.PayMeMoneyForKill(this.gameObject);
	
		iWillBeDestroyed=true;

		// Subtracting Vector3.down puts the effect one unit above the factory.
		GameObject tmp = Instantiate(MainResContainer.instance.WeaponPrefabs[4], transform.position-Vector3.down, Quaternion.identity) as GameObject;
		tmp.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
		Destroy(tmp, 5f);
		Destroy(this.gameObject,0.1f);
	}
	
	public bool OrderTechnic(ActiveObjType _type)
	{
		// Only types that have a prefab are queued, and here that is just Tank.
		if (returnPrefabOfType(_type)!=null)
		{
			ordersQueue.Add(_type);
			return true;
		}
		return false;
	}
	
	private bool ExecuteOrder()
	{
		if(ordersQueue.Count<=0)
		{
			return false;
		}
		
		// The timer runs only while orders are waiting. It is not reset when a check below fails,
		// so the build is retried every frame until it succeeds.
		buildTimer+=Time.deltaTime;
		if(buildTimer>returnBuildingTime())
		{
			//First checks!!!!!
			if(StaticClassWithVariables.enemyMoney<StaticServiceClass.GetObjectPrice(ActiveObjType.Tank))
			{
				return false;
			}
		
			if(!StaticClassWithVariables.enemyCanBuildMore)
			{
				return false;
			}
			
			Vector3 tmppos=StaticServiceClass.checkingFreeSpace(transform.FindChild("factorypullpoint").position,1);
			// Vector3.zero is treated as the no-free-space result.
			if (tmppos==Vector3.zero)
			{
				return false;
			}
			
		
			StaticClassWithVariables.enemyMoney-=StaticServiceClass.GetObjectPrice(ActiveObjType.Tank);
			buildTimer=0;
			GameObject himself = Instantiate(goTechnicPrefab[0],tmppos+ Vector3.up * 0.34f, Quaternion.identity) as GameObject;
			himself.name = "bornedredtank";
		
			// The new unit must already be in AllActiveObjects at this point, or the indexer
			// throws.
			StaticClassWithVariables.AllActiveObjects[himself].Initialization();
			if(Application.loadedLevel!=0)
			{
				
				AudioManager.Play(MainResContainer.instance.sounds[11], himself.transform);
			}
		
			GameObject tmp = Instantiate(MainResContainer.instance.visualEffects[0],tmppos+ Vector3.up * 0.54f, Quaternion.identity) as GameObject;
			Destroy(tmp,1.5f);
			CallbackWhenTechnicExemplairProducedEx(himself);
			// The finished order is removed from the front only after the callback has run.
			ordersQueue.RemoveAt(0);
			return true;
		}
		
		return false;
	}
	
	private GameObject returnPrefabOfType(ActiveObjType _type)
	{
		switch(_type)
		{
			case ActiveObjType.Tank:
			{
				return goTechnicPrefab[0];
			}
		}
		
		return null;
	}
	
	private void checkHealthForFire()
	{
		// The thresholds are 80%, 60% and 40% of MaxHealth, so fire needs at least three entries.
		if(Health<MaxHealth*0.8f)
		{
			if(!fire[0].activeSelf)fire[0].SetActive(true);
		}
		else
		{
			if(fire[0].activeSelf)fire[0].SetActive(false);
		}
		
		if(Health<MaxHealth*0.6f)
		{
			if(!fire[1].activeSelf)fire[1].SetActive(true);
		}
		else
		{
			if(fire[1].activeSelf)fire[1].SetActive(false);
		}
		
		
		if(Health<MaxHealth*0.4f)
		{
			if(!fire[2].activeSelf)fire[2].SetActive(true);
		}
		else
		{
			if(fire[2].activeSelf)fire[2].SetActive(false);
		}
	}
	
	
	
	
}
