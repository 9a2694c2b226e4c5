/*
 * Keeps copies of one prefab for reuse. Each copy is created inactive and tagged with a
 * PoolEntityCtrl holding the pool's EntityType. GetObject moves the front copy from avaiables to
 * useds and activates it, creating a new copy first if none is free. ReleaseObject moves a copy
 * back, lets its Entity clean up, and deactivates it.
 */
using UnityEngine;
using System.Collections.Generic;

/*
 * GameObjectPool helps the game improve performance by creating objects in advance and reusing them (Tree, stone, fly, bullet ...).
 */

public class GameObjectPool
{
		private GameObject prefObj;
		private EntityType entityType;
		private List<GameObject> avaiables;
		private List<GameObject> useds;
		private GameObject defParent;

		/// <summary>
		/// avaiableCount may be zero. Copies are then made one at a time as GetObject needs them.
		/// </summary>
		public GameObjectPool (EntityType entityType, GameObject prefObj, int avaiableCount, GameObject defParent)
		{
				this.defParent = defParent;
				this.avaiables = new List<GameObject> ();
				this.useds = new List<GameObject> ();
				this.prefObj = prefObj;
				this.entityType = entityType;

				for (int i = 0; i < avaiableCount; i++) {
						CreateAvaiableObject ();
				}
		}

		private void CreateAvaiableObject () {
				GameObject obj = (GameObject)Object.Instantiate (this.prefObj, Vector3.zero, this.prefObj.transform.rotation);

				obj.SetActive(false);
				PoolEntityCtrl poolItem = obj.GetComponent<PoolEntityCtrl>();
				if (poolItem == null) {
						poolItem = obj.AddComponent<PoolEntityCtrl>();
				}
				poolItem.EntityType = entityType;

				if (defParent != null) {
					// worldPositionStays is true, so the copy keeps its world zero position and
					// prefab rotation when it is parented.
					obj.transform.SetParent (defParent.transform, true);
				}
				avaiables.Add (obj);
		}

		public GameObject GetObject ()
		{
				// GetObject never fails for lack of copies. The pool grows by one instead, so its
				// total only rises.
				if (avaiables.Count == 0) {
						CreateAvaiableObject ();
				}
				GameObject obj = this.avaiables [0];
				this.avaiables.RemoveAt (0);
				this.useds.Add (obj);
				obj.SetActive (true);
				return obj;
		}

		public void ReleaseObject (GameObject obj)
		{
				this.useds.Remove (obj);
				this.avaiables.Add (obj);
				Entity entity = obj.GetComponent<Entity>();
				if (entity != null) {
						// Cleanup runs while the object is still active, before SetActive(false)
						// below.
						entity.Cleanup();
				}
				obj.SetActive (false);
		}

        public void LogTest() {
        	Debug.Log("Avaiables: " + avaiables.Count);
        	Debug.Log("Useds: " + useds.Count);
        }
}
