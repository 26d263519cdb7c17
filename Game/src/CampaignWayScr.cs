/*
 * Picks the material for one campaign map path segment from the pass state of the two missions it
 * joins, once at start.
 */
using UnityEngine;

public class CampaignWayScr : MonoBehaviour {
	
	public int nextSceneNum;
	
	void Start () {
		
		// A name such as "Way5" gives 5, so the checks below read sceneInfo[3] and sceneInfo[4].
		nextSceneNum = System.Convert.ToInt32(transform.name.Replace("Way",""));
		
		ChangeMyMaterial();
	
	}
	
	void ChangeMyMaterial(){
		if((StaticClassWithVariables.sceneInfo[nextSceneNum-2].passed && StaticClassWithVariables.sceneInfo[nextSceneNum-1].passed) || transform.name == "Way2"){
			renderer.material = MainResContainer.instance.campaignResources.Greenway;			
			return;
		}
		
		// Only the earlier mission is passed, so this segment is red.
		if(StaticClassWithVariables.sceneInfo[nextSceneNum-2].passed && !StaticClassWithVariables.sceneInfo[nextSceneNum-1].passed){
			renderer.material = MainResContainer.instance.campaignResources.RedWay;		
			return;
		}
		
		renderer.material = MainResContainer.instance.campaignResources.ZeroMaterial;		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	

}
