// Stand-in for the A* Pathfinding library's Path, OnPathDelegate, GraphNode and NNInfo: a small working
// replacement of the members the game calls, written from its callers.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
	public delegate void OnPathDelegate(Path p);

	public class Path
	{
		public List<Vector3> vectorPath = new List<Vector3>();
		public Path next;   // the link the project's LockFreeStack uses
	}

	public class GraphNode
	{
		public bool Walkable;
		internal readonly int x, z;   // place in the grid

		internal GraphNode(int x, int z) { this.x = x; this.z = z; }
	}

	// What AstarPath.GetNearest finds.
	public struct NNInfo
	{
		public GraphNode node;
	}
}
