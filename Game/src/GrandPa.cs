using UnityEngine;

/// <summary>
/// Base of a small override test chain that only logs.
/// </summary>
public class GrandPa {
	// Use this for initialization
	public GrandPa () {
	}
	
	public virtual void printme(){
		Debug.Log("GrandPa");
	}
}
