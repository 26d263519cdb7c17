/*
 * Runs a short graphics benchmark that spins two objects while it builds a smoothed frame-rate
 * estimate, then decides whether grass is allowed. Start removes the frame cap so the estimate
 * follows real rendering speed. Update feeds the estimate each frame. The showOn coroutine reads
 * it at the end, saves the result to PlayerPrefs and loads the saved level.
 */
using UnityEngine;
using System.Collections;

public class GraphicsPerfomanceTest : MonoBehaviour {
	
	public static float maxFPSAllowed = 25.0f; 	

	float calculatedFps;
	
	public GameObject leftObj;
	public GameObject rightObj;
	
	public GameObject myplane;
	public GameObject Gear1;
	public GameObject Gear2;
	public GameObject myterrain;
	
	string messStr = string.Empty;
	

	void Start () {	
		
		calculatedFps = 20.0f;
		// WaitForSeconds uses scaled time, so at 1.2 the eight-second wait in showOn lasts about
		// 6.7 real seconds.
		Time.timeScale = 1.2f;		
		Application.targetFrameRate = -1;		
		StartCoroutine(showOn());

	}
	
	// Update is called once per frame
	void Update () {		
		
		if(Time.deltaTime > 0.0f){
			// Moving average with weight 0.02 that uses unscaled delta, so the time scale does not
			// skew it: from 20 at a steady 60 fps, the first frame gives 20.8.
			calculatedFps = Mathf.Lerp(calculatedFps,1.0f/Time.unscaledDeltaTime, 0.02f);
		}
		leftObj.transform.Rotate(new Vector3(0f,0f,50f*Time.deltaTime));
		rightObj.transform.Rotate(new Vector3(0f,0f,-50f*Time.deltaTime));		
	}
	

	void OnGUI (){
		// The font scales with screen width: 1460 px gives size 96.
		GUI.skin.label.fontSize = (int)(Screen.width * 0.06575342f);
		GUI.skin.label.normal.textColor = Color.magenta;		
		int w = Screen.width;
		int h = Screen.height;		
		GUI.Label(new Rect(w * 0.1f,h * 0.1f,w * 0.5f,h * 0.2f),"FPS: " + Mathf.RoundToInt(calculatedFps).ToString()); 
		
		if(StaticClassWithVariables.debugflag){
			GUI.Label(new Rect(w * 0.1f,h * 0.1f,w * 0.5f,h * 0.2f),"FPS: " + Mathf.RoundToInt(calculatedFps).ToString()); 
		}
		GUI.skin.label.normal.textColor = Color.magenta;
		
		GUI.skin.label.alignment = TextAnchor.UpperRight;
		GUI.skin.label.normal.textColor = Color.yellow;
		GUI.Label(new Rect(w * 0.5f,h * 0.1f,w * 0.4f,h*0.1f),"Preparing\ngraphics..");		
	}
	
	
	public IEnumerator showOn() {	

		yield return new WaitForSeconds(8.0f);
		PlayerPrefs.SetString("GRFXINITIALIZED","true");
		// The comparison is strict, so an estimate of exactly 25 leaves grass off.
		if(calculatedFps > maxFPSAllowed){
			StaticClassWithVariables.gameSettings.grassCanBe = true;						
		}else{
			StaticClassWithVariables.gameSettings.grassCanBe = false;						
		}
		string booleanString = StaticClassWithVariables.gameSettings.grassCanBe ? "true" : "false";
		PlayerPrefs.SetString("GRFX_GRASS_CAN_BE",booleanString);
		
		PlayerPrefs.Save();				

		Application.LoadLevel(StaticClassWithVariables.savedLevelNum);
	}
	

}
