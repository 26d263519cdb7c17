using UnityEngine;

namespace Pathfinding {
	///<summary>Stores the GUID for a Unity object.\n
	///Standard Unity objects do not have a GUID. This script can be added to game objects to add a GUID.\n
	///It will make sure that the GUID is unique by searching for other objects with <see cref="UnityReferenceHelper"/> attached so you should not copy #UnityReferenceHelper components, but create new ones.
	///</summary>
	[ExecuteInEditMode]
	public class UnityReferenceHelper : MonoBehaviour {
		[SerializeField][HideInInspector]
		private string guid;
		
		/** Returns the GUID of this object */
		public string GetGUID () {
			return guid;
		}
		
		/// <summary>
		/// Awake runs the same check, so a GUID exists and is unique once the object loads.
		/// </summary>
		public void Awake () {
			Reset();
		}
		
		public void Reset () {
			if (guid == null || guid == string.Empty) {
				guid = Pathfinding.Util.Guid.NewGuid().ToString();
				Debug.Log ("Created new GUID - "+guid);
			} else {
				// A non-empty GUID is kept unless another loaded helper shares it; then only this
				// one gets a new GUID.
				UnityReferenceHelper[] helpers = FindObjectsOfType(typeof(UnityReferenceHelper)) as UnityReferenceHelper[];
				for (int i=0;i<helpers.Length;i++) {
					if (helpers[i] != this && guid == helpers[i].guid) {
						guid = Pathfinding.Util.Guid.NewGuid().ToString();
						Debug.Log ("Created new GUID - "+guid);
						return;
					}
				}
			}
		}
	}
}
