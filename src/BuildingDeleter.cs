/*
 * Destroys its object once no camera renders it any longer.
 */
using UnityEngine;

public class BuildingDeleter : MonoBehaviour {	
	void OnBecameInvisible() {
		Destroy(gameObject);
	}
}
