using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spinning rocket with splash damage; without a weapon owner it applies its own damage, using the
/// side set on it.
/// </summary>
public class Rocket : MonoBehaviour {
	public Weapon wScript;
	private bool ImCollided;
	public ObjSide mySide;
	private float Damage;
	
	// Use this for initialization
	void Start () {
	// Damage read once at start; with wScript unset Start throws, so it must be assigned before
	// the first frame.
	Damage=wScript.Damage;
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.position+=transform.forward*Time.deltaTime*wScript.bulletSpeed;
		Vector3 tempPoint3;
		GameObject tempGameObj=returnCollisionObject(out tempPoint3);
		if(tempGameObj!=null)
		{
			if(wScript!=null){
				wScript.OnObjectsByWeaponHit(tempPoint3);
			}else OnObjectsByWeaponHit(tempPoint3);
			Destroy(gameObject);  //если было столкновение то шарик уничтожается и график удаляется
		}
		transform.Rotate(new Vector3(0,0,360*Time.deltaTime));
	}
	
	public GameObject returnCollisionObject(out Vector3 point)//возвращает первый или корневой или противником который находится на прямой шарика
	{
		Ray newRay=new Ray(transform.position-transform.forward*1f,transform.forward);
		// Ray covers 1 unit behind the rocket to its nose, its sweep for this frame.
		RaycastHit[] tempHit=Physics.RaycastAll(newRay,1f);
		point=Vector3.zero;
		float minDistToTarget=1000f;
		GameObject selectedGameObj=null;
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
					
					selectedGameObj=tempObj;
					minDistToTarget=(transform.position-tempArg.collider.transform.position).magnitude;
					point=tempArg.point;
				}else
				if(minDistToTarget>(transform.position-tempArg.collider.transform.position).magnitude)//назначаем наикротчайшего
				{
					selectedGameObj=tempObj;	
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
	
	void OnEnable()
    {
		Destroy(gameObject,5f);
    }
	
	void OnDisable()
    {
    }
	
	
	public void OnObjectsByWeaponHit(Vector3 point)
	{
		List<GameObject> objsHitted=new List<GameObject>();
		GameObject tempPr=Instantiate(MainResContainer.instance.WeaponPrefabs[5],point,Quaternion.identity) as GameObject;
		// Splash radius 1.5: every registered non-own-side object in it takes half-to-full damage.
		Collider[] objs=Physics.OverlapSphere(point,1.5f);
		// An empty overlap returns early, so the explosion effect is never scheduled for removal.
		if(objs.Length<=0) return ;
		foreach(Collider t in objs)
		{
			// Guards against one object owning several colliders in the sphere; as for the direct
			// hit, a collider counts for its root object.
			GameObject tempObj=t.transform.root.gameObject;
			if(objsHitted.Contains(tempObj)) continue;
			objsHitted.Add(tempObj);
			if(StaticClassWithVariables.AllActiveObjects.ContainsKey(tempObj))//если он в списке активных объектов то ему урон
			{	
				if(mySide==StaticClassWithVariables.AllActiveObjects[tempObj].MySide)continue;//если это свои не трогаем
				if(wScript!=null)wScript.SendMessage("SetCurrentFireTimerToZero"); //в оружии будет стоять лиз что очаг не мертв и нужно удерживать огонь
				StaticClassWithVariables.AllActiveObjects[tempObj].getDamage(Random.Range(Damage/2,Damage)); 
			}	
		}
		Destroy(tempPr,2);
	}
}
