/*
 * Plays the marker's animation once when ActivateFlag is raised, then after 0.8 seconds hides the
 * marker and stops its animation.
 */
using UnityEngine;
using System.Collections;

public class MoveAimMarkerScript : MonoBehaviour {
	public bool ActivateFlag = false;	
	
	void Start () {	
	}
//------------------	
	void Update () {
		if (ActivateFlag == true)
		{	
			ActivateFlag=false;
			animation.enabled = true;
			StartCoroutine("WaitAndOffRender");	
		}		
	}
//----------------------
	public IEnumerator WaitAndOffRender () {
		yield return new WaitForSeconds(0.8f);		
		renderer.enabled=false;
		animation.enabled = false;
		}
}
