// Stand-in for the A* Pathfinding library's Seeker: a small working replacement of the member the game
// calls, written from its callers. The path is found at once, on AstarPath.active's grid.
using UnityEngine;
using Pathfinding;

public class Seeker : MonoBehaviour
{
	public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback = null)
	{
		Path p = new Path();
		p.vectorPath = AstarPath.active.FindPath(start, end);
		if (callback != null) callback(p);
		return p;
	}
}
