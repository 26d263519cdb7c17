/*
 * Spins d one turn per second and e two turns per second the opposite way.
 */
using UnityEngine;

public class RingScript : MonoBehaviour {	

	public GameObject d;
	public GameObject e;
	public GameObject t;
	
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {		
		d.transform.Rotate(new Vector3(0f,0f,360f*Time.deltaTime));
		e.transform.Rotate(new Vector3(0f,0f,-720f*Time.deltaTime));		
	}
	
}
