/*
 * Holds a fixed-length rolling log of message lines, plus the visibility flag read by the
 * on-screen view.
 */
using UnityEngine;
using System.Collections.Generic;

public static class MSGR {

	public static List<string> messStrs;
	public static bool ShowFlag = true;
		
	public static bool firstTimeInit = true;

	
	public static void ShowMsgBox(){
		ShowFlag = true;
	}
	
	public static void HideMsgBox(){
		ShowFlag = false;
	}	
	
	public static void Init(int count,string initstring = ""){
		messStrs = new List<string>();
		for(int i = 0; i < count; i++){
			messStrs.Add(initstring);
		}			
	}
	
	public static void Message(string message){		
		if(messStrs == null){ 
			messStrs = new List<string>();
		}				
		messStrs.Add(message);
		// Adding before removing keeps the count set by Init, with the oldest line dropped.
		messStrs.RemoveAt(0);
	}
}
