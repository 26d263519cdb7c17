using UnityEngine;

public class bornEvent : MonoBehaviour {
	public float renderOffset;
	public float AlphaChannel;
	public Animation movingAni;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Alpha and texture offset are copied from public fields every frame, so an animation
		// driving those fields fades and scrolls the material.
		Color NewColor = renderer.material.color;
		NewColor.a = AlphaChannel;
		renderer.material.color = NewColor;
		renderer.material.mainTextureOffset = new Vector2(0, renderOffset);
	}
}
