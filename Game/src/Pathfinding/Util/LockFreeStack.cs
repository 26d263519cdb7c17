using System.Threading;

namespace Pathfinding.Util {
	/** Basic implementation of a lock free thread safe stack */
	public class LockFreeStack {
		public Path head;
		
		public void Push (Path p) {
			while (true) {
				p.next = head;
				// Publishes p only if head is unchanged since p.next was read; otherwise retry.
				var oldHead = Interlocked.CompareExchange (ref head, p, p.next);
				if (oldHead == p.next) break;
			}
		}
		
		public Path PopAll () {
			return Interlocked.Exchange (ref head, null);
		}
	}
}
