/*
 * Keeps a fixed array of instances of one prefab. GetObject activates and hands out the first
 * inactive one, and deactivating an object returns it to the pool. CreatePool must run before
 * GetObject.
 */
using UnityEngine;

public class Pool : MonoBehaviour
{

	private GameObject[] ObjectPool;
	private GameObject ObjectToPool;
	
	public void CreatePool (GameObject ObjectToPool, int numberOfObjects)
	{
		ObjectPool = new GameObject[numberOfObjects];
		this.ObjectToPool = ObjectToPool;
		
		for (int i = 0; i < ObjectPool.Length; i++) {
			ObjectPool [i] = (GameObject)Instantiate (ObjectToPool);
			ObjectPool [i].SetActive (false);
		}
	}
	
	public GameObject GetObject ()
	{
		for (int i = 0; i < ObjectPool.Length; i++) {
			if (ObjectPool [i]) {
				if (!ObjectPool [i].activeSelf) {
					ObjectPool [i].SetActive (true);
					return ObjectPool [i];
				}
			} else {
				// A destroyed slot is refilled and the new instance handed out. A null result
				// means every slot is active.
				ObjectPool [i] = (GameObject)Instantiate (ObjectToPool);
				ObjectPool [i].SetActive (true);
				return ObjectPool [i];
			}
		}
		return null;
	}
}
