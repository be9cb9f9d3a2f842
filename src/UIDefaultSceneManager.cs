/*
 * Swaps the scene skybox for the UiBack material from Resources; the skybox becomes null if no
 * Material is found there.
 */
using UnityEngine;

public class UIDefaultSceneManager : MonoBehaviour {

	public void SetCamera(){
		RenderSettings.skybox = Resources.Load ("Prefab/UiBack", typeof(Material)) as Material;
	}
}
