/*
 * Clamps the camera to fixed x and z bounds and plays a shake. ShakeCamera stores the position and
 * resets the timer; for 0.5 s Update flips the ShakeDir*maxK offset every periodShake seconds,
 * then returns the camera to the stored position before 0.6 s.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour {
	public Vector3 ShakeDir;
	public float _timer, periodShake = 0.05f, maxK;
	
	private Vector3 storedposition;
	/// <summary>
	/// Starting at 100 means no shake plays until ShakeCamera resets it.
	/// </summary>
	public float _timercount = 100;
	
	void Awake()
	{
		camera.enabled = false;
	}
	
	void Start()
	{
		storedposition = transform.position;
	}
	
	void Update()
	{
		Vector3 position = transform.position;
		position.x = Mathf.Clamp(position.x, 5.7f, 55);
		position.z = Mathf.Clamp(position.z, -6.5f, 92);
		transform.position = position;
		
		_timercount += Time.deltaTime;
		if(_timercount < 0.5f)
		{
			_timer += Time.deltaTime;
			if(_timer > periodShake)
			{
				_timer = 0;
				maxK *= -1;
			}
			transform.position = storedposition + ShakeDir*maxK;
		}
		else if(_timercount < 0.6f)
		{
			transform.position = storedposition;
		}
	}
	
	public void ShakeCamera()
	{
		storedposition = transform.position;
		_timercount = 0;
	}

}
