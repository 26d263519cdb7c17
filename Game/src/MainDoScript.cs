using UnityEngine;
using System.Collections;

/// <summary>
/// Match controller for one scene: starts ads and the messenger, pays kill rewards, spawns support
/// units and ends the match.
/// </summary>
public class MainDoScript : MonoBehaviour {
	public static MainDoScript instance;
	
	Winner winner=Winner.noone;

	public Winner GetWinner(){
		return winner;
	}

	public void Awake(){
		//index of scene started us
		Debug.Log("Starting scene:"+Application.loadedLevel);
		// Set in Awake so other scripts can use instance from their own Start.
		instance=this;
		//i should initialize some ones after scene started directly
		
		StaticServiceClass.FirstTimeInitialization();
	}
	void Start(){
		//first start ad
		Instantiate(Resources.Load("AdmobAdAgent"));
		Instantiate(Resources.Load("AdmobAdListener"));
		//initialize messenger 
		Instantiate(Resources.Load("Messenger"));
		//setup time scale and CP gotter parameters
		StaticServiceClass.Initialization(Application.loadedLevel);

		FakeSettings();
	}
	void FakeSettings(){
	}
	// Update is called once per frame
	void Update () {
		//mmm just prepare itenms for next scene in package
		StaticServiceClass.OneFrameService();

		// Tab overwrites skills, CP and scene progress with fixed values and saves them; Space
		// adds 10 CP.
		if(Input.GetKeyDown(KeyCode.Tab)){
			StaticClassWithVariables.Skills[(int)SkillsID.MainTankVelocityAndManeuverability]=0;
			StaticClassWithVariables.Skills[(int)SkillsID.MainTankShootRate]=0;
			StaticClassWithVariables.Skills[(int)SkillsID.MainTankCapacity]=2;
			StaticClassWithVariables.Skills[(int)SkillsID.FirePower]=1;
			StaticClassWithVariables.Skills[(int)SkillsID.ArmorQuality]=1;
			StaticClassWithVariables.Skills[(int)SkillsID.Economic]=1;
			StaticClassWithVariables.Skills[(int)SkillsID.PriceForKill]=0;
			StaticClassWithVariables.Skills[(int)SkillsID.RepairQuality]=0;	
			StaticClassWithVariables.Skills[(int)SkillsID.InGameTankRepaire]=0;

			StaticClassWithVariables.TotalCP=480;

			StaticClassWithVariables.sceneInfo[0].passed=true;
			StaticClassWithVariables.sceneInfo[1].passed=true;
			StaticClassWithVariables.sceneInfo[2].passed=true;
			StaticClassWithVariables.sceneInfo[3].passed=true;
			StaticClassWithVariables.sceneInfo[4].passed=true;
			StaticClassWithVariables.sceneInfo[5].passed=true;

			// Scenes from index 6 on are marked not passed; this assumes sceneInfo has at least 6
			// entries.
			for(int i=6;i<StaticClassWithVariables.sceneInfo.Length;i++)
				StaticClassWithVariables.sceneInfo[i].passed=false;

			StaticServiceClass.SaveCampaignData();
		}

		if(Input.GetKeyDown(KeyCode.Space)){
			StaticClassWithVariables.TotalCP+=10;
		}
	}
	
	//pay money for kill 
	public void PayMeMoneyForKill(GameObject _go){
		//only enemy units we got kills for
		if(StaticClassWithVariables.AllActiveObjects.ContainsKey(_go)&&StaticClassWithVariables.AllActiveObjects[_go].MySide==ObjSide.Red){
			//use personal skill for kills
			int receivedmoney=(int)(StaticClassWithVariables.priceForKill(_go)*StaticServiceClass.getSkillsEffect(SkillsID.PriceForKill));
			
			StaticClassWithVariables.money+=receivedmoney;
			//count moneys from battle
			StaticClassWithVariables.statistic.moneyGot+=receivedmoney;
			//text of flying message
			MainInterfaceScript.instance.PrintFlyingMessage("+"+receivedmoney.ToString()+"$", _go.transform.position, Color.yellow, 2f);
		}
	}
	
	//call sapport units
	public void bornTheSupport(Vector3 positionFreeSpace,ActiveObjType _type){
		GameObject goTankPrefab=null;
		float verticalOffset=0;

		// A support unit is spawned only if a charge is left, and one is used up before spawning.
		// Types other than tank and MRL spawn nothing.
		if(_type==ActiveObjType.Tank){
			//get one support tank
			if(StaticClassWithVariables.supportTanksCount<=0)
				return;
			//make one less support tank
			StaticClassWithVariables.supportTanksCount--;
			goTankPrefab=MainResContainer.instance.goPrefab[0];
			verticalOffset=0.34f;
		}
		if(_type==ActiveObjType.MRL){
			//get one support tank
			if(StaticClassWithVariables.supportMRLCount<=0)
				return;
			//make one less support tank
			StaticClassWithVariables.supportMRLCount--;
			goTankPrefab=MainResContainer.instance.goPrefab[1];
			verticalOffset=0.64f;
		}

		if(goTankPrefab==null)
			return;

		//spawn a tank
		GameObject born=Instantiate(goTankPrefab,positionFreeSpace+Vector3.up*verticalOffset,Quaternion.identity) as GameObject;
		//make it friendly unit
		StaticClassWithVariables.AllActiveObjects[born].Initialization();
		//smoke effect
		GameObject smokeEffect=Instantiate(MainResContainer.instance.visualEffects[0],positionFreeSpace+Vector3.up*0.34f,Quaternion.identity) as GameObject;
		Destroy(smokeEffect,1.5f);
		//play sound after first is done
		AudioManager.Play(MainResContainer.instance.sounds[10],born.transform);
	}

	public void EndGame(Winner _winner)
	{
		// Repeat calls and calls before the match starts are ignored, so stats and analytics are
		// recorded once.
		if(StaticClassWithVariables.gameState==GameState.ended||StaticClassWithVariables.gameState==GameState.notStartedYet||winner!=Winner.noone)
			return;
		
		// The statistics are copied now, so kills in the delay that follows are not added to the
		// saved result.
		StaticClassWithVariables.savedStatistic=StaticClassWithVariables.statistic.Clone();
		winner=_winner;

		if(_winner==Winner.blue)
			UnityAnalyticsIntegration.WinTheGame(StaticClassWithVariables.statistic.personalKills,StaticClassWithVariables.CPFromScene);
		else
			UnityAnalyticsIntegration.LoseTheGame(StaticClassWithVariables.statistic.personalKills,StaticClassWithVariables.CPFromScene);
		StartCoroutine(PauseBeforeEndGameDialogShowed());
	}
	
	/// <summary>
	/// Messages get 4 seconds before the state becomes ended, then the game freezes 4 seconds
	/// later; EndGame calls made in that window are ignored, because the winner is already set.
	/// </summary>
	IEnumerator PauseBeforeEndGameDialogShowed(){
		//show messages and through them
		yield return new WaitForSeconds(4);
		StaticClassWithVariables.gameState=GameState.ended;
		yield return new WaitForSeconds(4);
		Time.timeScale=0;
	}

	//ovveride standard quit menu
	void OnApplicationQuit() {
		StaticClassWithVariables.onLevelQuitFlag=true;
	}
}
