using UnityEngine;

/// <summary>
/// Adds nothing; Son's override reaches GrandPa through it.
/// </summary>
public class Pa : GrandPa {

	// Use this for initialization
	public Pa () {
	}
	
}
