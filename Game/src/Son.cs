using UnityEngine;

public class Son : Pa{


	// Use this for initialization
	public Son () {
	}
	
	/// <summary>
	/// Logs "Son" first, then the base "GrandPa".
	/// </summary>
	public override void printme(){
		Debug.Log("Son");
		base.printme();
	}

}
