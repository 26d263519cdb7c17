using UnityEngine;
using System.Collections;

/// <summary>
/// Keeps the pathfinding graph up to date as obstacles (buildings) are destroyed.
/// </summary>
public class PathFindInterface : MonoBehaviour {
	public static PathFindInterface instance;

	//true while a rescan is pending; units wait with new paths until it is done
	public bool UpdateBusyFlag;

	void Awake() {
		instance = this;
	}

	public void ActiveObstacleRescan(GameObject _go) {
		if (UpdateBusyFlag) return;
		StartCoroutine(RescanNextFrame());
	}

	// A destroyed object leaves the scene only at the end of the frame, so the scan waits one frame.
	IEnumerator RescanNextFrame() {
		UpdateBusyFlag = true;
		yield return null;
		AstarPath.active.Scan();
		UpdateBusyFlag = false;
	}
}
