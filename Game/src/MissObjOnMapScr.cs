/*
 * Sets up a mission marker on the campaign map. It shows the mission name, marks the next playable
 * mission red, leaves passed ones unchanged and hides locked ones.
 */
using UnityEngine;

public class MissObjOnMapScr : MonoBehaviour {
		
	public int missionumber;
	
	string MissionText;
	string MissionName;

	void Start () {
		Initialization();
	}
	
	void Initialization(){
		this.transform.Find("label").GetComponent<TextMesh>().text = StaticClassWithVariables.sceneInfo[missionumber].MissionName;
		
		// Missions 0 and 1 keep their default look and stay visible.
		if(missionumber <= 1){
			return;
		}
		
		if(StaticClassWithVariables.sceneInfo[missionumber-1].passed && !StaticClassWithVariables.sceneInfo[missionumber].passed){			
			renderer.material = MainResContainer.instance.campaignResources.RedFlag;		
			return;
		}
		
		if(StaticClassWithVariables.sceneInfo[missionumber-1].passed && StaticClassWithVariables.sceneInfo[missionumber].passed){
			return;
		}
		
		collider.enabled = false;
		renderer.enabled = false;
		this.transform.Find("label").renderer.enabled = false;		
	}
	
}
