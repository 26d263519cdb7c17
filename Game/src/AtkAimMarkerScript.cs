/*
 * Marker that hovers 0.6 units above a followed transform and spins 300 degrees per second;
 * setting ActivateFlag hides its renderer 0.8 seconds later.
 */
using UnityEngine;
using System.Collections;

public class AtkAimMarkerScript : MonoBehaviour {

	public Transform followingTransform;
	public bool ActivateFlag = false;
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// With no target it neither moves nor handles ActivateFlag.
		if(followingTransform == null) return;

		if(ActivateFlag)
		{
			ActivateFlag = false;
			StartCoroutine("WaitAndOffRender");
		}
		
		transform.position = followingTransform.position + Vector3.up * 0.6f;
		transform.Rotate(new Vector3(0, 0, 1)*Time.deltaTime*300);
	}
	
	public IEnumerator WaitAndOffRender()
	{
		yield return new WaitForSeconds(0.8f);
		renderer.enabled = false;
	}
}
