/*
 * Unless the level is quitting, disabling this object deals a 30000-point hit to each remaining
 * part in BuildingParts through its registered component.
 */
using UnityEngine;

public class BuildingDestroying : MonoBehaviour
{
	public GameObject[] BuildingParts;
	
	void Start()
	{
		
	}
	
	void Update ()
	{
		
	}
	
	void OnDisable()
	{  
		if(StaticClassWithVariables.onLevelQuitFlag) return;

		for (int i = 0; i < BuildingParts.Length; i++)
		{
			if(!BuildingParts[i]) continue;
			StaticClassWithVariables.AllActiveObjects[BuildingParts[i]].getDamage(30000f);
		}

	}
}
