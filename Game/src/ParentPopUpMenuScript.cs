using UnityEngine;

/// <summary>
/// Base class for pop-up menus: looks up the main tank and draws the health bar.
/// </summary>
public class ParentPopUpMenuScript : MonoBehaviour {
	public MainInterfaceScript interfaceScript;
	public GameObject myGameObject;

	protected GameObject mainTankGameObject;
	GUIStyle currentGuiStyle=new GUIStyle();

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}
	public virtual void MainInit (MainInterfaceScript iScript,GameObject gObject, Vector2 activePos) {
		mainTankGameObject=GameObject.Find("MainBattleTank");

	}

	//take position of the main tank
	protected Vector3 getMainTankPosition(){
		// With no main tank, a far-off position is returned so distance checks fail and
		// range-gated actions stay disabled.
		if(mainTankGameObject==null)
			return new Vector3(999,999,999);
		return mainTankGameObject.transform.position;
	}

	//area of menu and its health ration
	protected void DrawHealthBar(Rect areaRect,float health){
		//bar should get smaller with its health
		areaRect.width*=health;
		
		// The width is scaled before this check, but nothing is drawn for negative health.
		if(health<0)
			return;

		// More than half health uses texture 2, more than a quarter uses texture 1, anything lower
		// uses texture 0.
		if(health>0.5f){
			currentGuiStyle.normal.background=MainResContainer.instance.lifeIndTextures[2];
		}
		else if(health>0.25f){
			currentGuiStyle.normal.background=MainResContainer.instance.lifeIndTextures[1];
		}
		else{
			currentGuiStyle.normal.background=MainResContainer.instance.lifeIndTextures[0];
		}

		GUI.Box (areaRect, string.Empty, currentGuiStyle);
	}

	/// <summary>
	/// A menu sound plays every time any pop-up is disabled, including when it is destroyed.
	/// </summary>
	protected virtual void OnDisable(){
		AudioManager.PlayMenuSound(MainResContainer.instance.sounds[(int)SoundsID.Menu]);
	}


}
