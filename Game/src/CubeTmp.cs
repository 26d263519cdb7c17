using UnityEngine;

public class CubeTmp : MonoBehaviour {
    private float timer;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
        if(Input.GetKeyDown(KeyCode.A)) StepTwo();
    }

	/// <summary>
	/// Hides every mesh in the hierarchy, root included; the argument is unused.
	/// </summary>
	public void StepTwo(bool Activis=false){//убрать визуальные компоненты
        Transform[] visualEl = gameObject.GetComponentsInChildren<Transform>();
        foreach (Transform tz in visualEl)
        {
            if (tz.GetComponent<MeshRenderer>() != null)
            {
                tz.GetComponent<MeshRenderer>().enabled = false;
            }
        }
	}
}
