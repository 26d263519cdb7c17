/*
 * Draws the MSGR log as one box of lines. The log is filled only on the first Awake, and the box
 * stays hidden until ShowMsgBox is called.
 */
using UnityEngine;

public class Messenger : MonoBehaviour {
	
	public GUIStyle messStyle;
	
	public Rect Area = new Rect(0,0,Screen.width,Screen.height/2);
	
	
	
	public static Messenger instance;
	public string initString = ".";
	public int strsCount = 10;
	// Use this for initialization
	void Awake () {
		instance = this;
		if(MSGR.firstTimeInit){
			MSGR.firstTimeInit = false;
			MSGR.Init(strsCount,initString);			
		}		
		MSGR.ShowFlag = false;
	}
	
	void Start () {
		
	}
	
	void OnGUI(){
		if(!MSGR.ShowFlag) { 
			return;
		}
		string resstr = ResultString();
		GUI.Box(Area,resstr,messStyle);		
	}
		
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Joins the first strsCount lines, each followed by a newline. strsCount must not exceed the
	/// length set by Init.
	/// </summary>
	string ResultString(){
		
		string resstr = string.Empty;
		for(int i = 0; i < strsCount; i++){
			resstr = resstr + MSGR.messStrs[i] + "\n";
		}	
		
		return resstr;
	}
		
}
