/*
 * Sets up one rain-splash box under a RainsplashManager parent. On start it takes the manager's
 * shared pre-generated mesh and then disables itself, so that camera visibility alone switches it
 * on and off. In the editor it draws the manager's area as a wire box.
 */
using UnityEngine;
using System;

[Serializable]
public class RainsplashBox : MonoBehaviour {
	
	private MeshFilter mf;
	private Bounds bounds;
	private RainsplashManager manager;
	
	public virtual void Start() {
		transform.localRotation = Quaternion.identity;
		manager = transform.parent.GetComponent<RainsplashManager>();
		bounds = new Bounds(new Vector3(transform.position.x, 0, transform.position.z), new Vector3(manager.areaSize, Mathf.Max(manager.areaSize, manager.areaHeight), manager.areaSize));
		mf = GetComponent<MeshFilter>();
		mf.sharedMesh = manager.GetPreGennedMesh();
		enabled = false;
	}
	
	public virtual void OnBecameVisible() {
		enabled = true;
	}
	
       public virtual void OnBecameInvisible() {
             enabled = false;
        }

        public virtual void OnDrawGizmos() {
             if (transform.parent) {
                    // Looked up again here because gizmos are drawn in the editor, where Start may
                    // not have run.
                    manager = transform.parent.GetComponent<RainsplashManager>();
                    Gizmos.color = new Color(.5f, .5f, .65f, .5f);
                    if(manager) Gizmos.DrawWireCube(transform.position + transform.up * manager.areaHeight * .5f, new Vector3(manager.areaSize,manager.areaHeight, manager.areaSize));
			}
		}
	
}
