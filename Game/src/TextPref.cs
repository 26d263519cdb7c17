using UnityEngine;

/// <summary>
/// Floating text that rises at velocity units per second.
/// </summary>
public class TextPref:MonoBehaviour
{
	public float velocity;
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		transform.position+=Vector3.up*Time.deltaTime*velocity;
	}
}
