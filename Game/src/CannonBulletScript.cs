using UnityEngine;

public class CannonBulletScript : MonoBehaviour {
	public Weapon wScript;
	private bool ImCollided;
	private ObjSide mySide;
	
	// Use this for initialization
	void Start () {
		mySide=wScript.returnMySide();
	}
	
	// Update is called once per frame
	void Update () {
		transform.position+=transform.up*Time.deltaTime*wScript.bulletSpeed;
		Vector3 tempPoint3;
		GameObject tempGameObj=returnCollisionObject(out tempPoint3);
		if(tempGameObj!=null)
		{
			GameObject[] tempArrayObj=new GameObject[1];
			tempArrayObj[0]=tempGameObj;
			wScript.OnObjectsByWeaponHit(tempArrayObj,tempPoint3);
			Destroy(gameObject,0.1f);  //если было столкновение то шарик уничтожается и график удаляется
		}
	}
	
	public GameObject returnCollisionObject(out Vector3 point)//возвращает первый или корневой или противником который находится на прямой шарика
	{
		// Ray starts 1 unit behind the shell and reaches 3 units, covering the last frame's travel
		// so fast shells don't skip thin colliders.
		Ray newRay=new Ray(transform.position-transform.up*1f,transform.up*2f);
		RaycastHit[] tempHit=Physics.RaycastAll(newRay,3f);
		point=Vector3.zero;
		float minDistToTarget=1000f;
		GameObject selectedGameObj=null;
		// After the first hit it reports nothing, so one shell damages once even during its 0.1 s
		// destroy delay.
		if(ImCollided)return null;
		if(tempHit.Length>0)
		{
			
			foreach(RaycastHit tempArg in tempHit)
			{
				GameObject tempObj=tempArg.collider.transform.root.gameObject;//для решения проблемы с компаунд коллизями. 
				if(StaticClassWithVariables.AllActiveObjects.ContainsKey(tempObj) &&
				StaticClassWithVariables.AllActiveObjects[tempObj].MySide==mySide)continue;//если это свой обьект 
				
				if(selectedGameObj==null)//если цель не объявлена то назначаем первую попавшуюся
				{
					
					// Returns the hit collider's own object, not its root; Cannon resolves the
					// root itself.
					selectedGameObj=tempArg.collider.gameObject;
					minDistToTarget=(transform.position-tempArg.collider.transform.position).magnitude;
					point=tempArg.point;
				}else
				if(minDistToTarget>(transform.position-tempArg.collider.transform.position).magnitude)//назначаем наикротчайшего
				{
					selectedGameObj=tempArg.collider.gameObject;	
					point=tempArg.point;
					minDistToTarget=(transform.position-tempArg.collider.transform.position).magnitude;
				}
			}
			if(selectedGameObj!=null)ImCollided=true;
			return selectedGameObj;
		}
		else
		{
			return null;
		}
	}
	
	void OnCollisionEnter(Collision _collision)
	{
		Debug.Log(_collision.gameObject);
		Destroy(gameObject,0.4f);
	}
	
	/// <summary>
	/// Shells are destroyed after 3 s even if they hit nothing.
	/// </summary>
	void OnEnable()
    {
		Destroy(gameObject,3f);
    }
	
}
