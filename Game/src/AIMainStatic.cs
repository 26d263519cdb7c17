using UnityEngine;

public class AIMainStatic : MonoBehaviour {

	public static AIMainStatic instance;
	public Factory factoryRedScript;
	private bool nowProducingTanks = false;
	public int preparedTanksCount;

	public WaveType[] waves;
	
	// Timer for producing new tanks
	public float deltaTimeBetweenWaves = 60.0f;
	/// <summary>
	/// Starting above deltaTimeBetweenWaves makes the first wave order on the first Update.
	/// </summary>
	private float timerBetweenWaves = 120.0f;
	public int currentWave = 0;
	public float buildingTime = 5.0f;
	
	public void Awake(){ 
		instance = this; 

	}
	
	// Use this for initialization
	void Start () {
		GameObject go = GameObject.Find("FactoryRed");
		if (go != null)
		 {
			factoryRedScript = go.GetComponent<Factory>();
		 	factoryRedScript.CallbackWhenTechnicExemplairProducedEx = new Factory.CallbackWhenTechnicExemplairProduced(CallBackWhenProducedTank);
		 }
	
	}
	
	// Update is called once per frame
	void Update () {
	// The wave timer only runs while no wave is being produced
		if (!nowProducingTanks)
			timerBetweenWaves += Time.deltaTime;
			
// After the timer expires, produce the next wave 
        if (timerBetweenWaves > deltaTimeBetweenWaves)    
        {
            timerBetweenWaves = 0;
            if (factoryRedScript != null) factoryRedScript.SetBuildingTime(buildingTime);
            OrderToProduceNextWave();
		}
		
		// Cap enemy money
		if (StaticClassWithVariables.enemyMoney > 5000) 
			StaticClassWithVariables.enemyMoney = 5000;
  	}


	private void OrderToProduceNextWave()
	{
// Check to see if the factory is alive
		if (factoryRedScript == null)
			return;
// Check to see if there are any waves
		if(waves == null)
			return;
			
		// currentWave starts at the first wave; this method does not advance it.
		int numTanks = waves[currentWave].objectCount;

		nowProducingTanks = true;
		// One factory order per tank in the wave; CallBackWhenProducedTank counts them back.
		while(numTanks > 0)
		{
			factoryRedScript.OrderTechnic(ActiveObjType.Tank);
			numTanks--;
		}
	}
	private void CallBackWhenProducedTank(GameObject _go)
	{
		// New tanks gather at the meeting point with no order until the whole wave is ready.
		StaticClassWithVariables.AllActiveObjects[_go].mainMoveAim = GameObject.Find("meetingpoint").transform;
// Check to make sure you found it
        Debug.Log(StaticClassWithVariables.AllActiveObjects[_go].mainMoveAim);
		StaticClassWithVariables.AllActiveObjects[_go].SetOrder(OrderTypes.none);
		preparedTanksCount ++;
		
		if(preparedTanksCount >= waves[currentWave].objectCount)
		{
			// Find the target to attack
			GameObject goAim;

			if(waves[currentWave].prefferedType == ActiveObjType.Fort)
				goAim = GameObject.Find("FortV2Blue");

			else
				goAim = GameObject.Find("RefineryBlue");
			
			if (goAim == null)
				goAim = GameObject.Find("FortV2Blue");
			
			// A Blue object of the wave's preferred type overrides the named fallback targets.
			foreach(GameObject i in StaticClassWithVariables.AllActiveObjects.Keys)
			{
				if(StaticClassWithVariables.AllActiveObjects[i].MySide == ObjSide.Blue &&
				   StaticClassWithVariables.AllActiveObjects[i].Mytype == waves[currentWave].prefferedType)
				{
					goAim = i;
					break;
				}
			}
		

			// Order all red units to attack
			
			foreach(GameObject i in StaticClassWithVariables.AllActiveObjects.Keys)
			{
				// Only idle mobile Red units named bornedredtank are sent, so units already under
				// an order are left alone.
				if(StaticClassWithVariables.AllActiveObjects[i].MySide == ObjSide.Red &&
				   StaticServiceClass.isMobileType(StaticClassWithVariables.AllActiveObjects[i].Mytype)	&&
				   i.name == "bornedredtank" &&
				   StaticClassWithVariables.AllActiveObjects[i].GetOrder() == OrderTypes.none)
				{
					StaticClassWithVariables.AllActiveObjects[i].mainMoveAim = goAim.transform;
					StaticClassWithVariables.AllActiveObjects[i].MoveAim = null;
					StaticClassWithVariables.AllActiveObjects[i].ForceUpdateGraphs();
					StaticClassWithVariables.AllActiveObjects[i].SetOrder(OrderTypes.move);
				}
			}

			nowProducingTanks = false;
			// After the last wave the index stays on it, so that wave repeats.
			currentWave = currentWave<(waves.Length-1)? currentWave+1 : currentWave;
			preparedTanksCount = 0;
			Debug.Log("NextWave");
		}
	}
}

public class WaveType
{
	public int objectCount;
	public ActiveObjType prefferedType;
	
	public WaveType(int oC, ActiveObjType aOT)
	{ 
		objectCount = oC; 
		prefferedType = aOT;
	} 
}
