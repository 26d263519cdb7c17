// Stand-in for the A* Pathfinding library's Guid: a small working replacement of the members the game
// calls, written from its callers: a new unique id and its text.
namespace Pathfinding.Util
{
	public struct Guid
	{
		System.Guid value;

		public static Guid NewGuid() { return new Guid { value = System.Guid.NewGuid() }; }

		public override string ToString() { return value.ToString(); }
	}
}
