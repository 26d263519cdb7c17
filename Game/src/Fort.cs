/*
 * Runs a static building that spins its propeller while above half health and shows three fire
 * effects at 80%, 60% and 40% of MaxHealth. On destruction it pays the kill reward and leaves an
 * effect 1.5 units above itself.
 */
using UnityEngine;

public class Fort : AllActiveObjectsScript 
{
	public GameObject[] fire;
	public GameObject propeller;
	public float propspeed;
	public float angleRot;

	void Start()
	{
		propeller=transform.Find("Propeller").gameObject;
		Initialization();
	}
	
	void Update()
	{
		if(Health>MaxHealth/2)
		{
			angleRot+=propspeed*Time.deltaTime;
			// The angle wraps into [0,40), so 38 plus 5 gives 3, and the spin repeats a 40-degree
			// cycle after a fixed 270-degree X tilt.
			angleRot  =  Mathf.Repeat(angleRot, 40);
            propeller.transform.rotation=Quaternion.Euler(new Vector3(270, 0, 0)) * Quaternion.Euler(new Vector3(0, 0, angleRot));
		}
		
		checkHealthForFire();
	}
	
	private void checkHealthForFire()
	{
		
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
	
	public override void imDestroyed()
	{
		// Once the flag is set, later calls return at once.
		if(iWillBeDestroyed)return;
		
		base.imDestroyed();
		
		MainDoScript.instance.PayMeMoneyForKill(this.gameObject);
		
		iWillBeDestroyed=true;

		GameObject tmp = Instantiate(MainResContainer.instance.WeaponPrefabs[7], transform.position-Vector3.down*1.5f, Quaternion.identity) as GameObject;
		Destroy(tmp, 5f);
		Destroy(this.gameObject,0.1f);
	}
	
	
}
